// Stand-in for the Unity engine's Transform, not the engine itself: parent and children, with
// world and local position and rotation kept consistent (no scale).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Vector3 local;
        Quaternion localTurn = Quaternion.identity;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => local; set => local = value; }

        // Rotations are kept normalized; a zero quaternion counts as no rotation.
        public Quaternion localRotation { get => localTurn; set => localTurn = value.Normalized(); }

        public Vector3 position
        {
            get => parentTransform is null ? local : parentTransform.position + parentTransform.rotation * local;
            set => local = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? localTurn : parentTransform.rotation * localTurn;
            set => localTurn = parentTransform is null ? value.Normalized() : Quaternion.Inverse(parentTransform.rotation) * value.Normalized();
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        /// <summary>
        /// Moves under the new parent, keeping the world position and rotation.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
        }

        /// <summary>
        /// Turns by the Euler angles in degrees about the object's own axes.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localTurn * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public Vector3 InverseTransformPoint(Vector3 worldPosition) => Quaternion.Inverse(rotation) * (worldPosition - position);

        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;
    }
}
