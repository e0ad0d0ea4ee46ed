// Replacement for the ScrambleKit kit (ScrambleKit), written from this game's calls alone: a
// top-down mover and an effect trigger. It is not the kit.
using System;
using UnityEngine;

namespace ScrambleKit
{
    /// <summary>
    /// Each frame brings the velocity toward moveDir times speedLimit, by moveAcceleration a second
    /// (toward zero by stopDeceleration when moveDir is zero), and moves the transform by it.
    /// </summary>
    public class TopDownMovement : MonoBehaviour
    {
        public Vector2 moveDir;
        public float speedLimit = 4f;
        public float moveAcceleration = 20f;
        public float stopDeceleration = 20f;
        private Vector2 velocity;

        void Update()
        {
            Vector2 change = moveDir * speedLimit - velocity;
            float step = (moveDir.magnitude == 0f ? stopDeceleration : moveAcceleration) * Time.deltaTime;
            velocity = change.magnitude <= step ? velocity + change : velocity + change.normalized * step;
            transform.position += (Vector3)(velocity * Time.deltaTime);
        }
    }

    /// <summary>
    /// An effect: Trigger puts a copy of the effect object at a transform's position and removes it
    /// after its lifetime.
    /// </summary>
    [Serializable]
    public class FXTrigger
    {
        public GameObject effect;
        public float lifetime = 0.5f;

        public void Trigger(Transform at)
        {
            var copy = UnityEngine.Object.Instantiate(effect);
            copy.transform.position = at.position;
            UnityEngine.Object.Destroy(copy, lifetime);
        }
    }
}
