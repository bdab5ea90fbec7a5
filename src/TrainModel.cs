//Where the train waits: at its start (about to come in) or in the middle, at the station (about to leave)
public class TrainModel
{
	private BaseWorldInfo info;

	//--------------------------------------------------------------------------
	public static TrainModel GetTrainModel(BaseWorldInfo winfo)
	{
		var m = new TrainModel();
		m.info = winfo;
		return m;
	}

	public void SetState(bool start, bool middle)
	{
		info.isTrainStart = start;
		info.isTrainMiddle = middle;
	}

	public bool GetStartState()
	{
		return info.isTrainStart;
	}

	public bool GetMiddleState()
	{
		return info.isTrainMiddle;
	}
}
