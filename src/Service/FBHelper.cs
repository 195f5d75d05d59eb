using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using Utility;

namespace Service
{
	/// <summary>
	/// Facebook log-in and the screenshot shared from the Score screen.
	/// </summary>
	public class FBHelper
	{
		public const string PublishPermission = "publish_actions";

		private static FBHelper m_Instance = null;
		public static FBHelper Instance
		{
			get
			{
				if(m_Instance == null)
				{
					m_Instance = new FBHelper();
				}
				return m_Instance;
			}
		}

		private byte[] m_Screenshot;

		public bool IsInitialized { get { return FB.IsInitialized; } }
		public bool IsLoggedin { get { return FB.IsLoggedIn; } }

		public void Init()
		{
			if (!FB.IsInitialized)
			{
				FB.Init(() => DebugUtils.Log("FB initialised"));
			}
		}

		public void OnFBLogin()
		{
			FB.LogInWithReadPermissions(new List<string>{"public_profile", "user_friends"}, result => DebugUtils.Log("FB login: " + FB.IsLoggedIn));
		}

		/// <summary>
		/// True when the current token holds the permission to publish.
		/// </summary>
		public bool CheckToken()
		{
			return AccessToken.CurrentAccessToken != null && AccessToken.CurrentAccessToken.Permissions.Contains(PublishPermission);
		}

		public void GetPublishToken()
		{
			FB.LogInWithPublishPermissions(new List<string>{PublishPermission}, result => DebugUtils.Log("FB publish login: " + CheckToken()));
		}

		/// <summary>
		/// Captures the screen once the frame is drawn.
		/// </summary>
		public IEnumerator TakeScreenshot()
		{
			yield return new WaitForEndOfFrame();
			Texture2D texture = new Texture2D(Screen.width, Screen.height);
			texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
			texture.Apply();
			m_Screenshot = texture.EncodeToPNG();
		}

		/// <summary>
		/// Uploads the last capture as a photo.
		/// </summary>
		public IEnumerator SendScreenshot()
		{
			yield return new WaitForEndOfFrame();
			WWWForm form = new WWWForm();
			form.AddBinaryData("image", m_Screenshot, "Screenshot.png");
			FB.API("me/photos", HttpMethod.POST, result => DebugUtils.Log("FB upload: " + result.RawResult), form);
		}
	}
}
