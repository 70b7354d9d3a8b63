using UnityEngine;

public class PreviewDie : MonoBehaviour
{
	public int ID;
	public string dieType;
	public bool Locked;
	public bool Highlighted;
	public bool Explodes;
	// the value the preview shows.
	public int Value;

	public void SetExplodes(bool explodes)
	{
		Explodes = explodes;
	}

	public void Deselect()
	{
		Highlighted = false;
	}

	public void Finalize(int value)
	{
		Value = value;
	}

	public void Clicked()
	{
		if (!GameObject.Find("shaker").GetComponent<ShakerMover>().CanShake)
		{
			return;
		}
		// the preview sits in its slot, which sits on the die's manager.
		DieManager die = transform.parent.parent.GetComponent<DieManager>();
		Highlighted = true;
		GameObject.Find("DiceManager").GetComponent<DiceManager>().SetHighlightedDie(die.DieEnabled, ID, Locked, dieType, die.Explodes, die.Modifier);
		GameObject.Find("GUIObject").GetComponent<GUIStuff>().ShowDieOptions(true);
	}
}
