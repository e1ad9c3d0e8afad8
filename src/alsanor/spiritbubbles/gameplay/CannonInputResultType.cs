/*
 * Seven values, 0 to 6; the last three names alias 3, 4 and 5, so a switch may use only one name
 * of each pair.
 */
namespace alsanor.spiritbubbles.gameplay
{
    public enum CannonInputResultType
    {
        None,
        Aim,
        Shoot,
        AimAndShoot,
        PauseAiming,
        StopAiming,
        SwapBubbles,
        ShootWithAimingLine = AimAndShoot,
        HideAimingLine = PauseAiming,
        RotateBack = StopAiming,
    }
}
