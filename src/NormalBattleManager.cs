/*
 * Gives the base manager a fixed enemy position and attack timing, and defines two entrance
 * coroutines: a one-second arc for normal enemies and a four-second warning lurch for bosses, each
 * calling StartAnim afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NormalBattleManager : BaseNormalBattleManager
{
	protected override Vector2 enemyDefaultPos
	{
		get
		{
			return new Vector2( 330, 300);
		}
	}


	protected override float minAttackCycle
	{
		get
		{
			return 4;
		}
	}
	
	protected override float minAttackInterval
	{
		get
		{
			return 0.2f;
		}
	}

    protected override IEnumerator EmergeMotion()
    {
        Vector2 initPos = new Vector2(-50, 300);
        enemyRect.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        enemyRect.transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 1);
        float timer = 0.0f;
        // x advances 350 units over about one second while y rises on a half sine up to 100; at
        // timer 0.5 the enemy is near (125, 400).
        while( timer <= 1 )
        {
            enemyRect.anchoredPosition = initPos + new Vector2(350 * timer, Mathf.Sin(Mathf.PI * timer) * 100);
            timer += Time.deltaTime;
            yield return null;
        }
        enemyRect.anchoredPosition = initPos + new Vector2(350, 0);
        enemyClass.StartAnim();
    }

    protected override IEnumerator EmergeBoss()
    {
		warning.gameObject.SetActive(true);

        enemyRect.anchoredPosition = new Vector2(-70, 300);
        enemyRect.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        enemyRect.transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 1);

		Sprite[] war_tex = Resources.LoadAll<Sprite>("Sprites/Battle/Warning");

		float timer = 0.0f;
		while( timer <= 4 )
		{
			// Alternates the first two loaded sprites whenever sin(timer*10) changes sign, roughly
			// every 0.31 seconds.
			warning.sprite = war_tex[Mathf.Sin(timer*10) < 0.0f ? 1 : 0];
			Vector2 vec = enemyRect.anchoredPosition;
			var tmp = Mathf.Sin(Mathf.PI * timer * 2);
			// Moves only in the positive half of each one-second sine cycle, so the boss lurches
			// forward four times.
			if (tmp > 0.0f)
			{
				vec.x += tmp * 300* Time.deltaTime;
			}
			enemyRect.anchoredPosition = vec;
			timer += Time.deltaTime;
			yield return null;
		}

        enemyClass.StartAnim();
		warning.gameObject.SetActive(false);
        Sound.PlayBgm("boss_battle");

		if( ! GameManager.Instance.tutorial_state.isT8 )
		{
			TutorialManager.Instance.OnTutorial(TutorialState.State.T8, 0f);

			// Waits here until that tutorial coroutine finishes.
			yield return StartCoroutine(TutorialManager.Instance.buttonReceiveT8());
		}
    }
}
