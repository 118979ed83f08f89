/*
 * Defines an order base type whose OrderType only the subclass constructors set. Drink, snack and
 * booster orders each pair a data object with its detail.
 */
using System;
using UnityEngine;

public class OrderData
{
	protected OrderType type;

	public OrderData ()
	{

	}

	public OrderType Type
	{
		get
		{
			return type;
		}
	}

	public void Destroy()
	{
		// Resets only the type to the enum's default; the data and detail held by a subclass stay
		// referenced.
		type = default(OrderType);
	}

}

public class DrinkOrderData : OrderData
{

	private CupData data;
	private CupDetail cupDetail;

	public DrinkOrderData(CupData data, CupDetail detail)
	{
		type = OrderType.Cup;
		this.data = data;
		cupDetail = detail;
	}

	public CupData Data
	{
		get
		{
			return data;
		}
	}

	public CupDetail CupDetail
	{
		get
		{
			return cupDetail;
		}
	}
}

public class SnackOrderData : OrderData
{
	private SnackDetail detail;
	private SnackData data;

	public SnackOrderData(SnackData data, SnackDetail detail)
	{
		type = OrderType.Snack;
		this.data = data;
		this.detail = detail;
	}

	public SnackDetail Detail
	{
		get
		{
			return detail;
		}
	}

	public SnackData Data
	{
		get
		{
			return data;
		}
	}
}

public class BoosterOrderData : OrderData
{
	private BoosterDetail detail;
	private BoosterData data;

	public BoosterOrderData(BoosterData data, BoosterDetail detail)
	{
		type = OrderType.Booster;
		this.data = data;
		this.detail = detail;
	}

	public BoosterDetail Detail
	{
		get
		{
			return detail;
		}
	}

	public BoosterData Data
	{
		get
		{
			return data;
		}
	}
}
