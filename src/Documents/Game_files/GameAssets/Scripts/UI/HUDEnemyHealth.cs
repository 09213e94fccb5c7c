/*
 * Shows a health bar and name for the enemy last passed to SetEnemy; Update refreshes the bar each
 * frame and hides it and clears the enemy once three seconds pass.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDEnemyHealth : MonoBehaviour 
{
	private BasePathFindingAI enemy;
	private float timer;
	private float time = 3.0f;
	private Slider slider;
	private Text nameText;

	void Start () 
	{
		timer = 0.0f;
		slider = GetComponentInChildren<Slider>();
		nameText = slider.transform.FindChild("EnemyName").GetComponent<Text>();

		slider.gameObject.SetActive(false);
	}
	
	void Update () 
	{
		if(timer > 0)
		{
			timer -= Time.deltaTime * 1;
			if(timer <= 0)
			{
				slider.gameObject.SetActive(false);
				enemy = null;
				nameText.text = string.Empty;
			}
		}

		if(enemy != null)
		{
			if(!slider.gameObject.activeSelf)
			{
				slider.gameObject.SetActive(true);
			}

			slider.value = enemy.currentHealth / enemy.maxHealth;	
		}
	}

	public void SetEnemy(BasePathFindingAI target)
	{
		enemy = target;
		// Each call restarts the countdown, so repeated calls keep the bar visible.
		timer = time;

		nameText.text = TextUtils.SplitCamelCase(enemy.gameObject.name);
	}
}
