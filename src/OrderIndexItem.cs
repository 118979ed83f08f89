using UnityEngine;

/// <summary>
/// What a customer keeps for one of its orders: the order's thumbnail in the bubble.
/// </summary>
public class OrderIndexItem
{
	public GameObject thumbnailObject;
}
