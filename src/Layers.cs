/// <summary>
/// 游戏中所有的层级
/// </summary>
public class Layers
{
    /// <summary>
    /// Layer names as strings; some differ from their field names, e.g. ui3d holds "3DUI" and
    /// target holds "Base".
    /// </summary>
    public const string player = "Player"; 
    public const string effects = "Effects"; 
    public const string enemy = "Enemy"; 
    public const string boss = "Boss"; 
    public const string terrain = "Terrain"; 
    public const string obstacle = "Obstacle"; 
    public const string wall = "Wall"; 
    public const string ui = "UI"; 
    public const string ui3d = "3DUI"; 
    public const string target = "Base";
    public const string sceneObject = "SceneObject";
}


/// <summary>
/// 游戏中所有的标签
/// </summary>
public class Tags
{
    /// <summary>
    /// Tag strings; several equal the layer strings under the same field name, but the two sets are
    /// separate constants.
    /// </summary>
    public const string terrain = "Terrain";
    public const string enemy = "Enemy";
    public const string player = "Player";
    public const string wall = "Wall";
    public const string boss = "Boss";
    public const string breakable = "Breakable";
}
