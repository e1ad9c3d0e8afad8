/// <summary>
/// Names the project's sorting layers as string fields so that code can refer to a layer without
/// repeating the literal.
/// </summary>
public static class SortingLayers
{
    /// <summary>
    /// Each value is written in PascalCase, unlike its identifier: GAMEPLAY_ELEMENTS holds
    /// "GameplayElements". Only the value is ever used as the name, and it must match
    /// case-sensitively.
    /// </summary>
    public static readonly string BACKGROUND = "Background";
    public static readonly string DEFAULT = "Default";
    public static readonly string GAMEPLAY_ELEMENTS = "GameplayElements";
    public static readonly string GAMEPLAY_ELEMENT_ATTACHMENTS = "GameplayElementAttachments";
    public static readonly string GAMEPLAY_ELEMENT_OVERLAYS = "GameplayElementOverlays";
    public static readonly string FOREGROUND = "Foreground";
}
