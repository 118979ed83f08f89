/*
 * Defines the payload types passed as GameEvent messages; code elsewhere in this document raises
 * them with EventManager's TriggerEvent and receives them with AddListener keyed by type. Each
 * class stores only what its constructor is given, in public fields or read-only properties, so a
 * listener reads the data straight off the instance it receives. Classes with no members carry no
 * data and mean only that their moment occurred, so listeners tell them apart purely by type.
 */
using BitStrap;
using Inutil;
using UnityEngine;

/// <summary>
/// Base for both purchase outcomes, so a handler of either result finds the product in the same
/// field.
/// </summary>
public class APurchaseEvent : GameEvent
{
    public CurrencyProduct item;
    public APurchaseEvent(CurrencyProduct thisItem)
    {
        this.item = thisItem;
    }

}

public class PurchaseSuccesfulEvent : APurchaseEvent
{
    public PurchaseSuccesfulEvent(CurrencyProduct thisItem) : base(thisItem) { }
}

/// <summary>
/// Carries the product together with the error text from the code that reports the failure; neither
/// value is checked for null here.
/// </summary>
public class PurchaseFailedEvent : APurchaseEvent
{
    public string error;
    public PurchaseFailedEvent(CurrencyProduct thisItem, string error) : base(thisItem)
    {
        this.error = error;
    }
}

public class TransactionReceivedEvent : GameEvent { }

public class FacebookLikedEvent : GameEvent { }

public class TwitterFollowEvent : GameEvent { }

public class ShowGrillTutorialEvent : GameEvent { }

public class UnlockGrillEvent : GameEvent
{
    public int index;

    public UnlockGrillEvent(int index)
    {
        this.index = index;
    }
}

public class RuneSpawnedEvent : GameEvent
{
    public RuneButtonUGUI rune;

    public RuneSpawnedEvent(RuneButtonUGUI runeButton)
    {
        rune = runeButton;
    }
}

/// <summary>
/// Names the last thing the player did; OnPlayerActionEvent carries one of these values.
/// </summary>
public enum PlayerActions
{
	PLAY_GAME,
	CLICK_ON_LOSING_CREDITS,
	BUY_ITEM
		
}

public class OnPlayerActionEvent : GameEvent
{
    public PlayerActions lastAction;
    public OnPlayerActionEvent(PlayerActions LastAction)
	{
        lastAction = LastAction;
	}	
} 

public class OnGridSlotPlacedEvent : GameEvent
{
    public GridSlot slot;
    public OnGridSlotPlacedEvent(GridSlot Slot)
    {
        slot = Slot;
    }
}

public class OnSnackAddedEvent : GameEvent
{
    public Snack snack;
    public OnSnackAddedEvent(Snack Snack)
    {
        snack = Snack;
    }
} 



public class RuneActivatedEvent : GameEvent
{
    public RuneTimer runeTimer;
    public bool turnOn;

    public RuneActivatedEvent(RuneTimer timer, bool turn)
    {
        runeTimer = timer;
        turnOn = turn;
    }
}

public class OnGrillStateEvent : GameEvent
{
    public int grillState;

    public OnGrillStateEvent(int state)
    {
        grillState = state;
    }
}

public class OnGrillImageChangeEvent : GameEvent
{
    public Sprite sprite;

    public OnGrillImageChangeEvent(Sprite image)
    {
        sprite = image;
    }
}

public class OnStopRuneEvent : GameEvent
{
    public OnStopRuneEvent() { }
}

/// <summary>
/// Both triggers are set once in the constructor and can't be reassigned afterwards, unlike the
/// public fields of the other events.
/// </summary>
public class OnTutorialHoverEvent : GameEvent
{
    public Trigger hoverTrigger { get; private set; }
    public Trigger unhoverTrigger { get; private set; }

    public OnTutorialHoverEvent(Trigger hover, Trigger unhover)
    {
        hoverTrigger = hover;
        unhoverTrigger = unhover;
    }

}

/// <summary>
/// For OnTutorialEvent, call this so that triggerable components can know if this happened
/// </summary>
public class FireGrillOrderEvent : GameEvent { }

/// <summary>
/// Data-less signals, like FireGrillOrderEvent above: raising one only tells listeners that the
/// action happened.
/// </summary>
public class SellSnackEvent : GameEvent { }
public class MixPotionEvent : GameEvent { }
public class MakePotionEvent : GameEvent { }
public class OpenCookbookEvent : GameEvent { }

/// <summary>
/// Pairs a string key with a string value, both stored as given with no parsing.
/// </summary>
public class SendValueEvent : GameEvent
{
    public string key;
    public string value;

    public SendValueEvent(string thisKey, string thisValue)
    {
        this.key = thisKey;
        this.value = thisValue;
    }
}

/// <summary>
/// Coins and gems travel together as floats, so a listener receives both amounts in one event.
/// </summary>
public class CurrencyChangeEvent : GameEvent
{
    public float coins;
    public float gems;
    public CurrencyChangeEvent(float coins, float gems)
    {
        this.coins = coins;
        this.gems = gems;
    }
}

public class PajamaUnlockEvent : GameEvent
{
    public int unlockLevel;

    public PajamaUnlockEvent(int level)
    {
        this.unlockLevel = level;
    }
}

public class WardrobeUnlockEvent : GameEvent
{
    //its concatenated version
    public WardrobeLevelDetail wardrobeDetail;

    public WardrobeUnlockEvent(WardrobeLevelDetail detail)
    {
        this.wardrobeDetail = detail;
    }
}

public class TikiLevelChangeEvent : GameEvent
{
    public int tikiLevel;
    public TikiLevelChangeEvent(int newLevel)
    {
        this.tikiLevel = newLevel;
    }
}

public class GamePhaseEvent : GameEvent
{
    public GamePhase phase;
    public GamePhaseEvent(GamePhase phase)
    {
        this.phase = phase;
    }
}

public class TimeRoutineEvent : GameEvent
{
    public TimeRoutineEvent()
    {
    }
}

public class TimeChangeEvent : GameEvent
{
    public float time;
    public TimeChangeEvent(float time)
    {
        this.time = time;
    }

}

/// <summary>
/// Carries only coins, as a float like in CurrencyChangeEvent.
/// </summary>
public class CoinChangeEvent : GameEvent
{
    public float coins;

    public CoinChangeEvent(float coins)
    {
        this.coins = coins;
    }
}

/// <summary>
/// Holds the customer count exactly as the sender passes it.
/// </summary>
public class CustomerServeEvent : GameEvent
{
    public int customers;

    public CustomerServeEvent(int customers)
    {
        this.customers = customers;
    }
}
