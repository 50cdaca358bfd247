using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using TMPro;

namespace Baklava
{
	public static class Functions
	{
		/// <summary>
		/// Our own id for this device: a hash of the device's unique identifier, made once and kept
		/// in PlayerPrefs so it never changes.
		/// </summary>
		public static string GetCustomDeviceId()
		{
			const string key = "CustomDeviceId";
			if(!PlayerPrefs.HasKey(key))
			{
				byte[] hash = SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier));
				StringBuilder sb = new StringBuilder();
				foreach(byte b in hash)
				{
					sb.Append(b.ToString("x2"));
				}
				PlayerPrefs.SetString(key, sb.ToString());
			}
			return PlayerPrefs.GetString(key);
		}

		public static void EqualizeToPlaceholder(Transform item, Transform placeholder)
		{
			EqualizeToPlaceholder(item, placeholder, Vector3.zero);
		}

		/// <summary>
		/// Puts the item where the placeholder is (same parent and scale), shifted by a world offset.
		/// </summary>
		public static void EqualizeToPlaceholder(Transform item, Transform placeholder, Vector3 offset)
		{
			item.parent = placeholder.parent;
			item.localScale = placeholder.localScale;
			item.position = placeholder.position + offset;
		}

		public static string MakeYellow(string text)
		{
			return "<color=yellow>" + text + "</color>";
		}

		/// <summary>
		/// The world size the main camera shows.
		/// </summary>
		public static Vector2 GetWorldSize()
		{
			Camera camera = Camera.main;
			Vector3 bottomLeft = camera.ScreenToWorldPoint(Vector3.zero);
			Vector3 topRight = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
			return new Vector2(topRight.x - bottomLeft.x, topRight.y - bottomLeft.y);
		}

		public static void OpenLink(string url)
		{
			Application.OpenURL(url);
		}

		public static float GetTextWidth(TextMeshPro text)
		{
			return text.preferredWidth * text.transform.lossyScale.x;
		}

		/// <summary>
		/// Scales the label down until its text fits the width; it never grows above maxScale.
		/// </summary>
		public static void FitTextToWidth(TextMeshPro text, float width, float maxScale)
		{
			Transform t = text.transform;
			float widthAtScaleOne = GetTextWidth(text) / t.localScale.x;
			float scale = Mathf.Min(maxScale, width / widthAtScaleOne);
			t.localScale = new Vector3(scale, scale, t.localScale.z);
		}

		/// <summary>
		/// Opens or closes every touch input valve under the object, giving the object one if it has
		/// none.
		/// </summary>
		public static void SetTouchInputEnabled(GameObject root, bool isEnabled)
		{
			if(root.GetComponent<TouchInputValve>() == null)
			{
				root.AddComponent<TouchInputValve>();
			}
			foreach(TouchInputValve valve in root.GetComponentsInChildren<TouchInputValve>(true))
			{
				valve.SetTouchInputEnabled(isEnabled);
			}
		}

		public static void EqualizeSortingToPlaceholder(SpriteRenderer renderer, SpriteRenderer placeholder)
		{
			renderer.sortingLayerID = placeholder.sortingLayerID;
			renderer.sortingOrder = placeholder.sortingOrder;
		}
	}
}
