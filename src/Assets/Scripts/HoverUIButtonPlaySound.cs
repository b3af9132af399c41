/*
 * Plays the Sound clip when the pointer enters an interactable Button on the same object, adding
 * an AudioSource on first use if none exists and skipping the clip while that source is still
 * playing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts
{
    public class HoverUIButtonPlaySound : MonoBehaviour, IPointerEnterHandler
    {
        public AudioClip Sound;

        public void OnPointerEnter(PointerEventData eventData)
        {
            var button = GetComponent<Button>();
            if (button == null)
            {
                return;
            }
            if (button.interactable)
            {
                var audioSource = GetComponent<AudioSource>();
                if(audioSource == null)
                {
                    audioSource = gameObject.AddComponent<AudioSource>();
                }
                if (!audioSource.isPlaying)
                {
                    // A spatial blend of zero plays the clip fully 2D, so distance from the
                    // listener has no effect.
                    audioSource.spatialBlend = 0f;
                    audioSource.playOnAwake = false;
                    audioSource.clip = Sound;
                    audioSource.Play();
                }
            }
        }
    }
}
