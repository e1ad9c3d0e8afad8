/*
 * Creates and removes the scene objects behind bouncer data. Each create method clones a prefab
 * from BouncersPrefabs, places it, and attaches the behaviour to its data object. Each destroy
 * method detaches the behaviour, passes its sprite to the removal animator, then destroys the
 * GameObject. A connection looks up both pins' behaviours through their data, so both pins must be
 * created before the connection.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;
using Debug = UnityEngine.Debug;

namespace alsanor.spiritbubbles.gameplay
{
    public class BouncersEngine : BaseEngine, IBouncersEngine
    {
        public BouncersPrefabs prefabs;

        public SpriteRemovalAnimatorBehaviour spriteRemovalAnimator;

        public void CreateBouncer(CreateBouncerVO bouncer)
        {
            var bouncerBehaviour = prefabs.Instantiate(bouncer.config.type);
            bouncerBehaviour.transform.SetParent(this.transform);
            // The name joins the enum name and the config id. For example, type Round with id 7
            // gives "BouncerRound7".
            bouncerBehaviour.name = "Bouncer" + bouncer.config.type + bouncer.config.id;
            bouncer.config.transform.ApplyTo(bouncerBehaviour.transform);
            var behaviour = bouncerBehaviour.GetComponent<BouncerBehaviour>();
            AttachBehaviourToData(bouncer.data, behaviour);
        }

        public void CreateStringBouncer(CreateStringBouncerVO bouncer)
        {
            var pinBehaviour = prefabs.InstantiateStringBouncerPin();
            pinBehaviour.name = "StringBouncer" + bouncer.config.id;
            pinBehaviour.transform.SetParent(transform);
            bouncer.config.transform.ApplyTo(pinBehaviour.transform);
            AttachBehaviourToData(bouncer.data, pinBehaviour);
        }

        /// <summary>
        /// Unlike the pins, the connection is not parented here. Connect parents it to node1's pin
        /// and stretches it toward node2's pin.
        /// </summary>
        public void CreateStringBouncerConnection(StringBouncerConnectionData connection)
        {
            var behaviour = prefabs.InstantiateStringBouncerConnection();
            AttachBehaviourToData(connection, behaviour);
            behaviour.Connect(
                GetBehaviourFromData<StringBouncerBehaviour>(connection.node1),
                GetBehaviourFromData<StringBouncerBehaviour>(connection.node2)
            );
        }

        public void DestroyBouncer(BouncerData bouncerData)
        {
            // Detaching returns the behaviour and unlinks it from the data. Its sprite renderer
            // goes to the removal animator before the GameObject is destroyed.
            var behaviour = DetachDataBehaviour<BouncerData, BouncerBehaviour>(bouncerData);
            spriteRemovalAnimator.PlayRemovalAnimation(behaviour.spriteRenderer);
            behaviour.DestroyGameObject();
        }

        public void DestroyStringBouncer(StringBouncerData stringBouncerData)
        {
            var behaviour = DetachDataBehaviour<StringBouncerData, StringBouncerBehaviour>(stringBouncerData);
            spriteRemovalAnimator.PlayRemovalAnimation(behaviour.spriteRenderer);
            behaviour.DestroyGameObject();
        }

        public void DestroyStringBouncerConnection(StringBouncerConnectionData stringBouncerConnectionData)
        {
            var behaviour =
                DetachDataBehaviour<StringBouncerConnectionData, StringBouncerConnectionBehaviour>(
                    stringBouncerConnectionData);
            spriteRemovalAnimator.PlayRemovalAnimation(behaviour.spriteRenderer);
            behaviour.DestroyGameObject();
        }

        /// <summary>
        /// Pairs the config that places a plain bouncer with the data object its new behaviour will
        /// be attached to.
        /// </summary>
        public struct CreateBouncerVO
        {
            public BouncerConfig config;
            public BouncerData data;

            public CreateBouncerVO(BouncerConfig config, BouncerData data)
            {
                this.config = config;
                this.data = data;
            }
        }

        /// <summary>
        /// The same pairing for a string bouncer pin.
        /// </summary>
        public struct CreateStringBouncerVO
        {
            public StringBouncerConfig config;
            public StringBouncerData data;

            public CreateStringBouncerVO(StringBouncerConfig config, StringBouncerData data)
            {
                this.config = config;
                this.data = data;
            }
        }
    }
}
