// Stand-in for UnityEngine.Transform: a parent, ordered children, a world position and Euler angles. A parent
// does not move its children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        private Vector3 euler;

        public Vector3 position { get; set; }

        public Vector3 eulerAngles
        {
            get => new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z));
            set => euler = value;
        }

        public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }
        public Quaternion rotation { get => Quaternion.Euler(euler); set => euler = value.eulerAngles; }
        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;

        // pitch x positive looks down, yaw y turns right
        public Vector3 forward => new Vector3(Cos(euler.x) * Sin(euler.y), -Sin(euler.x), Cos(euler.x) * Cos(euler.y));
        public Vector3 right => new Vector3(Cos(euler.y), 0, -Sin(euler.y));
        internal Vector3 up => new Vector3(Sin(euler.x) * Sin(euler.y), Cos(euler.x), Sin(euler.x) * Cos(euler.y));

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Only direct children whose name matches exactly are searched; Unity's Transform.Find
        /// also takes a slash-separated path into deeper children.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

        /// <summary>
        /// worldPositionStays is ignored and position never changes on reparenting, whereas in
        /// Unity passing false keeps the local position and moves the object.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 offset = point - position;
            return new Vector3(Vector3.Dot(offset, right), Vector3.Dot(offset, up), Vector3.Dot(offset, forward));
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        private static float Wrap(float degrees) => ((degrees % 360) + 360) % 360;
        private static float Sin(float degrees) => (float)Math.Sin(degrees * Math.PI / 180);
        private static float Cos(float degrees) => (float)Math.Cos(degrees * Math.PI / 180);
    }
}
