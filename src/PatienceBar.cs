/*
 * Shows patience by scaling the bar on its y axis against the scale it had in Awake.
 */
using UnityEngine;

public class PatienceBar : PatienceBarBase
{
	private float maxBarLength;

	[SerializeField]
	private SpriteRenderer barSprite;
	
	private Color happyColor = Color.green;
	private Color angerColor = Color.red;

	void Awake()
	{
		maxBarLength = transform.localScale.y;
	}

	public override void ChangeLevel(int level)
	{
		base.ChangeLevel(level);


	}

	private void ChangeColor(Color color)
	{
		barSprite.color = color;
	}
	
	public override void SetProgress(float percentage)
	{
		Vector3 scale = transform.localScale;
		// For example, a starting y scale of 2 with percentage 0.25 gives a y scale of 0.5.
		this.transform.localScale = new Vector3(scale.x, maxBarLength * percentage, scale.z);
	}
}
