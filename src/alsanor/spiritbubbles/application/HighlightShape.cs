namespace alsanor.spiritbubbles.application
{
    /// <summary>
    /// Outline of a highlight: a rounded rectangle or a circle.
    /// </summary>
    public enum HighlightShape {
        RoundRect,
        Circle
    }
}
