/*
 * Caps the global shader LOD at 900 when the object wakes.
 */
using UnityEngine;

using Inutil.Mobile;

public class QualitySettings : MonoBehaviour
{
	void Awake ()
	{
		Shader.globalMaximumLOD = 900;
	}

	void Update ()
	{
	}
}
