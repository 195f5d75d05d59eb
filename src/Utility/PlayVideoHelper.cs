/*
 * Plays one full-screen video after a countdown. Update subtracts frame time from DelayTime until
 * it reaches zero, then starts a coroutine. The coroutine launches the movie with a black
 * background and aspect-fit scaling and sends "Begin" to the fade-out state machine. Input can
 * cancel the movie unless IsAllowAlwayHidden keeps the controls hidden.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;

namespace Utility {
    public class PlayVideoHelper : MonoBehaviour
    {
        public string VideoName;
        public float DelayTime;
        public PlayMakerFSM m_FadeOutControl;
        public bool IsAllowAlwayHidden;

        private FullScreenMovieControlMode m_ControlMode = FullScreenMovieControlMode.Hidden;
        /// <summary>
        /// Stays 0 until playback starts and then becomes 1, so Update starts the video only once.
        /// </summary>
        private int m_VideoState;

        void Start()
        {
            if (!IsAllowAlwayHidden) m_ControlMode = FullScreenMovieControlMode.CancelOnInput;
        }

        void Update()
        {
            if (m_VideoState == 0)
            {
                if (DelayTime <= 0.0f)
                {
                    PlayVideo(VideoName);
                    m_VideoState++;
                }
                else
                {
                    DelayTime -= Time.deltaTime;
                }
            }
        }

        void PlayVideo(string videoPath)
        {
            StartCoroutine(PlayStreamingVideo(videoPath));
        }

        IEnumerator PlayStreamingVideo(string url)
        {
            Handheld.PlayFullScreenMovie(url, Color.black, m_ControlMode, FullScreenMovieScalingMode.AspectFit);

            m_FadeOutControl.SendEvent("Begin");
            yield return new WaitForEndOfFrame();

            yield return new WaitForEndOfFrame();

            DebugUtils.Log("Video playback completed.");
        }
    }
}
