/*
 * Creates pigeon houses at grid coordinates, breaks joints at a PigeonHouseBubblePosition,
 * destroys a house as a Coroutine, and moves the pigeon to the next house or off screen.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using foundation;
    using UnityEngine;
    using Alsanor.Signals;

    public enum PigeonHouseBubblePosition
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Bottom,
        /// <summary>
        /// Max is 5, the number of members above it, so looping from 0 to Max - 1 visits each
        /// position once.
        /// </summary>
        Max
    }

    public interface IPigeonHouseEngine : IBaseEngine
    {
        Signal<Vector2> ThrowHingeSignal { get; }

        void CreateHouse(PigeonHouseData data, int gridX, int gridY);
        void DestroyJoints(PigeonHouseData pigeonHouseData, PigeonHouseBubblePosition position);
        Coroutine DestroyHouse(PigeonHouseData data);
        Vector2 GetHousePosition(PigeonHouseData data);
        void ActivatePigeonIdleAnimations(PigeonHouseData data);
        void PlayThrowHingeAnimation(bool toTheLeft);
        Coroutine FlyPigeonToNextHouse(PigeonHouseData data);
        void FlyPigeonOutOfTheScreen();
    }
}
