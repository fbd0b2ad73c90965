/*
 * Keeps every Shadow on a Text at the text's alpha while keeping the shadows' RGB. UniRx polls
 * each frame for changes to alpha or to the text, and both subscriptions end with the GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class ShadowAlphaAdapter : MonoBehaviour
{
private Text text;
	private Shadow[] shadows;


	private void Start()
	{
		text = GetComponent<Text>();
		shadows = GetComponents<Shadow>();

		text.ObserveEveryValueChanged(x => x.color.a)
			.Subscribe(x => UpdateAlpha(x))
			.AddTo(gameObject);

		// A change of text also resyncs the shadow alpha.
		text.ObserveEveryValueChanged(x => x.text)
			.Subscribe(_ => UpdateAlpha())
			.AddTo(gameObject);
	}

	private void UpdateAlpha()
	{
		var alpha = text.color.a;
		UpdateAlpha(alpha);
	}
	private void UpdateAlpha(float alpha)
	{
		foreach (var shadow in shadows)
		{
			shadow.effectColor = new Color(shadow.effectColor.r, shadow.effectColor.g, shadow.effectColor.b, alpha);
		}
	}
}
