// What a customer keeps for one of its orders: the order's thumbnail in the bubble.
using UnityEngine;

public class OrderIndexItem
{
	public GameObject thumbnailObject;
}
