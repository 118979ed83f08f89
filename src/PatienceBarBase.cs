/*
 * Stores the patience level for subclasses; SetProgress does nothing unless a subclass overrides
 * it.
 */
using UnityEngine;

public class PatienceBarBase : MonoBehaviour
{
	protected int _patienceLevel;
	public int PatienceLevel { get { return _patienceLevel; } }

	public virtual void ChangeLevel(int level)
	{
		_patienceLevel = level;
	}

	public virtual void SetProgress(float percentage)
	{

	}
}
