namespace alsanor.spiritbubbles.application
{
    /// <summary>
    /// Whether a tap anywhere or only inside the highlight counts.
    /// </summary>
    public enum HighlightInteractivity {
        TapAnywhere,
        TapInHighlight
    }
}
