/*
 * Lists a scene's names and the prefabs, audio clips and UIs it requires, as plain string lists.
 */
using System.Collections.Generic;

public class SceneData {
    public List<string> sceneNames = new List<string>();
    public List<string> requirePrefabs = new List<string>();
    public List<string> requireAudios = new List<string>();
    public List<string> requireUIs = new List<string>();
}
