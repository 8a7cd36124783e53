// Stand-in for the Unity engine: a transform, its pose kept local to its parent.
using System.Collections.Generic;

namespace UnityEngine {

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Transform parent {
			get => parentTransform;
			set {
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 position {
			get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition.x, localPosition.y, localPosition.z);
			set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
		}

		public Quaternion rotation {
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 eulerAngles {
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value);
		}

		public Vector3 forward => rotation * Vector3.forward;

		public List<Transform>.Enumerator GetEnumerator() => children.GetEnumerator();

		/// <summary>
		/// No scale is applied here, only rotation and offset, whereas Unity's TransformPoint also
		/// applies the transform's scale.
		/// </summary>
		public Vector3 TransformPoint(float x, float y, float z) => position + rotation * new Vector3(x, y, z);

		public void Translate(Vector3 translation) {
			position = TransformPoint(translation.x, translation.y, translation.z);
		}

		public void Rotate(Vector3 eulers) {
			localRotation = localRotation * Quaternion.Euler(eulers);
		}

		public void LookAt(Vector3 point) {
			Vector3 direction = point - position;
			float flat = System.MathF.Sqrt(direction.x * direction.x + direction.z * direction.z);
			rotation = Quaternion.Euler(new Vector3(-System.MathF.Atan2(direction.y, flat) * Quaternion.degrees, System.MathF.Atan2(direction.x, direction.z) * Quaternion.degrees, 0));
		}
	}
}
