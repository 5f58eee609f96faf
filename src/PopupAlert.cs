/*
 * Plays enhancement result animations on one Animator: level-up, skill removal with a message, and
 * skill learning success or failure. The success and failure calls take a callback that runs when
 * the layer 0 animation ends. Learning success reuses the level-up state with the skill-learn
 * sprites swapped in.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

namespace Marine
{
	namespace Menu
	{
		namespace Enhance
		{
			public class PopupAlert : MonoBehaviour
			{
				[SerializeField]
				private Text text;
				[SerializeField]
				private Animator anime;
				[SerializeField]
				private Image levelup;
				[SerializeField]
				private Image levelupEffect;

				[SerializeField]
				private LevelupData levelupData;
				[SerializeField]
				private LevelupData skillLearnData;

				[Serializable]
				private struct LevelupData
				{
					public Sprite TextImage;
					public Sprite TextImageEffect;
				}

				/// <summary>
				/// Hashes are computed once and must match the Animator's state names exactly.
				/// </summary>
				readonly int LevelUpHash = Animator.StringToHash("LvelUp");
				readonly int NormalHash = Animator.StringToHash("Normal");
				readonly int FailedHash = Animator.StringToHash("Failed");
				public void LevelUp()
				{
					SetLevelupSprite(levelupData);
					Play(LevelUpHash);
				}
				public void SkillRemove(string text)
				{
					Play(NormalHash, text);
				}
				public void SkillMasterySuccess(Action completedEvent)
				{
					SetLevelupSprite(skillLearnData);
					Play(LevelUpHash);

					anime.EndAsObservable(null, layer: 0)
						.Subscribe(info => {
							completedEvent.Invoke();
						});
				}
				public void SkillMasteryFailed(Action completedEvent)
				{
					Play(FailedHash);
					anime.EndAsObservable(null, layer: 0)
						.Subscribe(info => {
							completedEvent.Invoke();
						});
				}
				private void Play(int hash, string text = null)
				{
					// Text is replaced only when given, so other animations keep the last message.
					if (text != null)
					{
						this.text.text = text;
					}
					// Restarts the state from its beginning on layer 0, even if it is already
					// playing.
					anime.Play(hash, 0, 0);
				}
				private void SetLevelupSprite(LevelupData data)
				{
					levelup.sprite = data.TextImage;
					levelupEffect.sprite = data.TextImageEffect;
					// Native size follows the newly set sprites, which can differ between level-up
					// and skill learning.
					levelup.SetNativeSize();
					levelupEffect.SetNativeSize();
				}
			}
		}
	}
}
