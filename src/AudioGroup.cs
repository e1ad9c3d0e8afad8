/// <summary>
/// Mixer group names; the host adds one mixer group per member, by name.
/// </summary>
public enum AudioGroup {
   Master,
   Music,
   SFX,
   Voice
}
