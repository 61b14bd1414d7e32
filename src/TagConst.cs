/// <summary>
/// Tags of map placeholders.
/// </summary>
public class TagConst
{
	public const string SceneObject_Pass = "SceneObject_Pass";
	public const string SceneObjectScriptable = "SceneObjectScriptable";
}
