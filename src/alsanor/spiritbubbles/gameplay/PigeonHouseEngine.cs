/*
 * Creates, wires up and tears down the scene objects for pigeon houses, and moves the single
 * pigeon character between them. CreateHouse instantiates the prefab, links it to its data, places
 * it on the hex grid and connects every bubble that is present. The other methods look up the
 * behaviour from the data to disconnect joints, read positions or destroy a house. DestroyHouse
 * and FlyPigeonToNextHouse return coroutines that callers can yield on. The pigeon's throw event
 * is relayed through ThrowHingeSignal together with the pigeon's world position.
 */
using System.Collections;
using DG.Tweening;
using Alsanor.Signals;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class PigeonHouseEngine : BaseEngine, IPigeonHouseEngine
    {
        public PigeonHouseBehaviour prefab;
        public HexGrid hexGrid;
        public PigeonHouseCharacterBehaviour pigeonCharacter;

        /// <summary>
        /// Carries the pigeon's world position at the moment of the throw. The hinge command uses
        /// it as the starting point of the flight.
        /// </summary>
        public Signal<Vector2> ThrowHingeSignal { get; private set; }

        public PigeonHouseEngine()
        {
            ThrowHingeSignal = new Signal<Vector2>();
        }

        public void CreateHouse(PigeonHouseData data, int gridX, int gridY)
        {
            var go = Instantiate(prefab.gameObject);

            var pigeonHouseBehaviour = go.GetComponent<PigeonHouseBehaviour>();
            // The data and behaviour are linked before any connections are made, because
            // SetUpConnection and later lookups find behaviours through their data.
            AttachBehaviourToData(data, pigeonHouseBehaviour);

            go.transform.SetParent(transform);
            go.transform.position = hexGrid.ToWorldPosition(new IntVector2(gridX, gridY));

            for (int i = 0; i < data.connectedBubbles.Count; i++)
            {
                // Slot index i is cast straight to PigeonHouseBubblePosition, so the order of
                // connectedBubbles must follow the enum values.
                SetUpConnection(pigeonHouseBehaviour, (PigeonHouseBubblePosition) i, data.connectedBubbles[i]);
            }
        }

        private static void SetUpConnection(PigeonHouseBehaviour pigeonHouseBehaviour,
            PigeonHouseBubblePosition position, BubbleData data)
        {
            // A null slot means no bubble at that position, and it is skipped.
            if (data != null)
            {
                pigeonHouseBehaviour.ConnectTo(position, GetBehaviourFromData<GridNodeBehaviour>(data.GridNodeData));
            }
        }

        private void Start()
        {
            pigeonCharacter.pigeonThrowsHingeSignal.AddListener(HandlePigeonThrowSignal);
        }

        private void HandlePigeonThrowSignal()
        {
            ThrowHingeSignal.Dispatch(pigeonCharacter.transform.position);
        }

        public void DestroyJoints(PigeonHouseData pigeonHouseData, PigeonHouseBubblePosition position)
        {
            PigeonHouseBehaviour pigeonHouseBehaviour = GetBehaviourFromData<PigeonHouseBehaviour>(pigeonHouseData);
            pigeonHouseBehaviour.DisconnectFrom(position);
        }

        public Coroutine DestroyHouse(PigeonHouseData data)
        {
            return StartCoroutine(DestroyHouseRoutine(data));
        }

        public Vector2 GetHousePosition(PigeonHouseData data)
        {
            return GetBehaviourFromData<PigeonHouseBehaviour>(data).transform.position;
        }

        public void ActivatePigeonIdleAnimations(PigeonHouseData data)
        {
            var houseBehaviour = GetBehaviourFromData<PigeonHouseBehaviour>(data);
            // The pigeon is parented to the house's anchor and its local position zeroed, so it
            // sits exactly on the anchor and moves with the house.
            pigeonCharacter.transform.SetParent(houseBehaviour.characterAnchor);
            pigeonCharacter.transform.localPosition = Vector3.zero;
            pigeonCharacter.PlayIdleAnimations();
        }

        public void PlayThrowHingeAnimation(bool toTheLeft)
        {
            // The x scale is set to 1 for a left throw and -1 for a right one, which replaces any
            // flip made by the idle routine.
            pigeonCharacter.transform.localScale = new Vector3(
                toTheLeft ? 1 : -1,
                pigeonCharacter.transform.localScale.y,
                pigeonCharacter.transform.localScale.z
            );
            
            pigeonCharacter.PlayThrowAnimation();
        }

        public Coroutine FlyPigeonToNextHouse(PigeonHouseData data)
        {
            return StartCoroutine(FlyPigeonRoutine(data));
        }

        public void FlyPigeonOutOfTheScreen()
        {
            // An x scale of -1 faces the pigeon the same way as a right throw.
            pigeonCharacter.transform.localScale = new Vector3(
                -1,
                pigeonCharacter.transform.localScale.y,
                pigeonCharacter.transform.localScale.z
            );

            // The pigeon moves 90 world units along +x over 2.6 seconds, relative to where it is
            // now. SetUpdate(false) leaves the tween bound to Time.timeScale.
            DOTween.Sequence().SetId("Gameplay").SetUpdate(false).SetAutoKill(true)
                .Insert(0, pigeonCharacter.transform.DOMoveX(90, 2.6f).SetRelative(true).SetEase(Ease.InSine))
                .WaitForCompletion();
        }

        private IEnumerator FlyPigeonRoutine(PigeonHouseData data)
        {
            PigeonHouseBehaviour houseBehaviour = GetBehaviourFromData<PigeonHouseBehaviour>(data);

            Vector3 direction = houseBehaviour.characterAnchor.position - pigeonCharacter.transform.position;

            // If the target is to the left (negative x direction), the scale becomes 1; otherwise
            // it becomes -1. This is the same rule PlayThrowHingeAnimation uses.
            pigeonCharacter.transform.localScale = new Vector3(
                direction.x < 0 ? 1 : -1,
                pigeonCharacter.transform.localScale.y,
                pigeonCharacter.transform.localScale.z
            );

            yield return
                DOTween.Sequence().SetId("Gameplay").SetUpdate(false).SetAutoKill(true)
                    .Insert(0, pigeonCharacter.transform.DOMove(houseBehaviour.characterAnchor.position, 1.0f)
                        .SetEase(Ease.InSine))
                    .WaitForCompletion();
        }

        private IEnumerator DestroyHouseRoutine(PigeonHouseData data)
        {
            // The pigeon is unparented while keeping its world position, and its rotation is
            // reset. Destroying the house must not take the pigeon with it, and the pigeon should
            // fly upright.
            pigeonCharacter.transform.SetParent(transform, true);
            pigeonCharacter.transform.rotation = Quaternion.identity;
            pigeonCharacter.PlayFly();

            PigeonHouseBehaviour behaviour = GetBehaviourFromData<PigeonHouseBehaviour>(data);
            // The collider is turned off right away, so the falling house stops colliding while
            // its destruction plays.
            behaviour.houseCollider.enabled = false;

            yield return behaviour.visualBehaviour.PlayDestruction();

            // The behaviour is detached from its data only after the animation ends, so lookups by
            // data work throughout the destruction.
            DetachDataBehaviour<PigeonHouseData, PigeonHouseBehaviour>(data).DestroyGameObject();
        }
    }
}
