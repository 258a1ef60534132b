/// <summary>
/// Tabs in the order of UISceneManager.SceneNames; a tab's scene is named "<SceneGame>Scene"
/// </summary>
public enum SceneGame
{
    Cases,
    Games,
    Battle,
    Inventory,
    Shop,
    Settings
}

/// <summary>
/// Fortune wheel fields
/// </summary>
public enum WheelField
{
    Orange,
    Red,
    Purple,
    Pink,
    Pink2,
    Blue,
    Grey,
    Grey2
}
