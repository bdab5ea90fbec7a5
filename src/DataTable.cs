using System.Collections.Generic;

public class DataTable : List<DataRow> {
    public DataTable(string data) {
        string[] rowStrings = data.Split('\n');
        for (int i = 0; i < rowStrings.Length; i++) {
            if (rowStrings[i].StartsWith("//") || string.IsNullOrEmpty(rowStrings[i])) {
                continue;
            }
            base.Add(new DataRow(rowStrings[i].Trim()));
        }
    }
}
