/*
 * Animates a cherry, experience or clover icon flying between two points, then reports its
 * arrival. Cherry and experience icons fly between fixed local positions, tell PopupResult they
 * have landed and destroy themselves. A clover flight also spends the selected free and paid
 * items, sends the start-game request and locks input. It then waits in Start until both the
 * arrival flag set by End and the success flag set by the response callback are true, and only
 * then loads the game scene.
 */
using UnityEngine;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System;

public class FlyItem : MonoBehaviour
{
	public enum FlyItemType
	{
		eCherry = 0,
		eExp,
		eClover
	}

	public Texture _textureCherry;
	public Texture _textureExp;
	public Texture _textureClover;
	
	[System.NonSerialized]
	public FlyItemType _type;
	[System.NonSerialized]
	public int _count;
	
	public AudioClip _audio;

	private TweenColor tweenColor;
	private TweenPosition tweenPosition;
	private TweenScale tweenScale;
	private UITexture sprite;
	
	[System.NonSerialized]
	public Transform _startPos;
	[System.NonSerialized]
	public Transform _targetPos;
	private bool arriveClover = false;
	private bool sendClover = false;
	
	/// <summary>
	/// Either the open shop or result popup updates the clover icons, or the global count is
	/// lowered directly. If the count is then 4, the reload time is stored as now plus the reload
	/// delta minus one.
	/// </summary>
	public static void UpdateCloverTime()
	{
		if(PopupItemShopN._instance)
			PopupItemShopN._instance.UpdateCloverIcons(true);
		else if(PopupResult.instance)
			PopupResult.instance.UpdateCloverIcons(true);
		else
			--Global.cloverCount;
		
		if(Global.cloverCount == 4)
		{
			int remainTime = Global.GetTime() + Global.cloverReloadDelta - 1;
			Global.SetCloverInfo(4, remainTime);
		}
	}
	
	/// <summary>
	/// The tween and texture components are looked up once here, so the prefab must carry all four.
	/// </summary>
	void Awake()
	{
		tweenColor = gameObject.GetComponent<TweenColor>();
		tweenPosition = gameObject.GetComponent<TweenPosition>();
		tweenScale = gameObject.GetComponent<TweenScale>();
		sprite = gameObject.GetComponent<UITexture>();
	}	
	
	IEnumerator Start()
	{
		if (_type == FlyItemType.eCherry)
		{
			tweenPosition.from = new Vector3(20.0f, -687.0f, -100.0f);
			tweenPosition.to = new Vector3(-35.0f, 1.0f, -100.0f);
			
			sprite.mainTexture = _textureCherry;
			Global.AudioPlay(_audio);	
		}
		else if (_type == FlyItemType.eExp)
		{
			tweenPosition.from = new Vector3(-160.0f, -630.0f, -100.0f);
			tweenPosition.to = new Vector3(-222.0f, 1.0f, -100.0f);
			
			sprite.mainTexture = _textureExp;	
			Global.AudioPlay(_audio);	
		}
		else if (_type == FlyItemType.eClover)
		{
			// The world position is moved onto the target to read it back in parent-local space,
			// then onto the start. This leaves the icon sitting at the start point, and both ends
			// are shifted 100 units along local back.
			transform.position = _targetPos.position;
			tweenPosition.to = transform.localPosition + Vector3.back * 100.0f;
			
			transform.position = _startPos.position;
			tweenPosition.from = transform.localPosition + Vector3.back * 100.0f;
			
			Global.AudioPlay(_audio);	
			sprite.mainTexture = _textureClover;
		}
		
		// The tween is rewound before playing so it always starts from the from value that was
		// just set.
		tweenPosition.ResetToBeginning();
		tweenPosition.Play(true);

		sprite.MakePixelPerfect();
		
		if (_type == FlyItemType.eClover)
		{
			UICamera.LockInput();
			
			Dictionary<string, object> requestParams = new Dictionary<string, object>();

			string freeItems = string.Empty;
			
			{
				bool first = true;
				
				// Each flagged free slot uses up one free item and adds its 1-based index to a
				// pipe-separated list. For example, flags at slots 0 and 2 give "1|3", and no
				// flags give an empty string.
				for (int i = 0; i < Global.freeItemUseTemp.Length; ++i)
				{
					if (Global.freeItemUseTemp[i])
					{
						--Global.freeItem[i];

						if (first)
						{
							first = false;
							
							freeItems += string.Empty + (i+1).ToString();
						}
						else
						{
							freeItems += "|" + (i+1).ToString();
						}
					}
				}
	
				if(first)
					requestParams.Add("freeItem", string.Empty);
				else
					requestParams.Add("freeItem", freeItems);
			}

			string paidItems = string.Empty;

			{
				bool first = true;
				
				// Paid slots are joined the same way, but no local counter is decremented.
				for (int i = 0; i < Global.ItemUseTemp.Length; ++i)
				{
					if (Global.ItemUseTemp[i])
					{
						if (first)
						{
							first = false;
							
							paidItems += string.Empty + (i + 1).ToString();
						}
						else
						{
							paidItems += "|" + (i + 1).ToString();
						}
					}
				}
	
				if(first)
					requestParams.Add("paidItem", string.Empty);
				else
					requestParams.Add("paidItem", paidItems);
			}
			
			
			CommandManager.instance.AddCommand("play/startGame.privilix", requestParams, StartGameResponseResult);

			// Both flags must be true before the scene loads. The arrival can come before or after
			// the server reply, in either order.
			while(true)
			{
				if(arriveClover && sendClover == true)
				{
					yield return null;

					UICamera.UnlockInput();
					
					
					
					Global.LoadingScene("Game");
					Destroy(gameObject);
					
					
					TopUIManager.instance.HideAll();
				}
				
				yield return null;
			}
		}

		yield return null;
	}
	
	/// <summary>
	/// The event values are reset to 1, 1 and false first, so a failed request or a reply with no
	/// events leaves the defaults in place. Event type 1 sets the cherry value, 2 sets the
	/// experience value and 3 turns on the blueberry flag. Any other type is stored in the list but
	/// changes nothing else.
	/// </summary>
	IEnumerator StartGameResponseResult(int result, string response)
	{
		Global.gameEventCherry = 1;
		Global.gameEventEx = 1;
		Global._gameEventBlueberry = false;
		
		if (result == 1)
		{
			PokopangProtocols.StartGameResponse recvMessage = PokopangJsonWrapper.Deserialize<PokopangProtocols.StartGameResponse>(response);
			
			Global.instance.playCode = recvMessage.playCode;
				
			Global._gameStartEvent = new Protocol_Start();
		
			Global._gameStartEvent.type = new List<Protocol_StartEvent>();
			
			if(recvMessage.eventinfo != null)
			{
				foreach(PokopangProtocols.EventInfo item in recvMessage.eventinfo)
				{
					Protocol_StartEvent startEvent = new Protocol_StartEvent();
					startEvent.etype = item.etype;
					startEvent.evalue = item.evalue;
				
					Global._gameStartEvent.type.Add(startEvent);
			
					if (startEvent.etype == 1)
					{
						Global.gameEventCherry = startEvent.evalue;
					}
					else if (startEvent.etype == 2)
					{
						Global.gameEventEx = startEvent.evalue;
					}
					else if (startEvent.etype == 3)
					{
						Global._gameEventBlueberry = true;
					}
				}
			}
			
			// The flag is set only on a successful result, and that releases the wait loop in
			// Start.
			sendClover = true;
			
			UCGameSdk.showFloatButton(100, 20, false);
			
			
		}
		yield return null;
	}
	
	/// <summary>
	/// Same event handling as StartGameResponseResult, but the reply is deserialized straight into
	/// the start-event type.
	/// </summary>
	IEnumerator CommandDelegate_GameStart(int in_result, string in_data)
	{
		Global.gameEventCherry = 1;
		Global.gameEventEx = 1;
		Global._gameEventBlueberry = false;
		
		if (in_result == 1)
		{
			Global._gameStartEvent = PokopangJsonWrapper.Deserialize<Protocol_Start>(in_data);

			foreach (Protocol_StartEvent itemE in Global._gameStartEvent.type)
			{
				if (itemE.etype == 1)
				{
					Global.gameEventCherry = itemE.evalue;
				}
				else if (itemE.etype == 2)
				{
					Global.gameEventEx = itemE.evalue;
				}
				else if (itemE.etype == 3)
				{
					Global._gameEventBlueberry = true;
				}
			}
			
			sendClover = true;
		}
		
		yield return null;
	}
	
	/// <summary>
	/// The shop gauge shows the play count plus one, clamped to the free count. For example, a
	/// count of 2 with 5 free plays shows 3/5 = 0.6. After that the colour tween plays and the icon
	/// scales from its current size to 1.5 times that size.
	/// </summary>
	void EndMove()
	{
		if(PopupItemShopN._instance != null)
		{
			int count = Global._spinItem_playCount + 1;
			count = Mathf.Clamp(count, 0, Global._spinItem_playCountFree);
			PopupItemShopN._instance.UpdateSPoint((float)count / (float)Global._spinItem_playCountFree);
		}
		tweenColor.ResetToBeginning();
		tweenColor.Play(true);

		tweenScale.from = gameObject.transform.localScale;
		tweenScale.to = tweenScale.from * 1.5f;
		tweenScale.ResetToBeginning();
		tweenScale.Play(true);
	}

	/// <summary>
	/// Cherry and experience icons destroy themselves on arrival. A clover only sets its flag and
	/// stays alive until the loop in Start finishes.
	/// </summary>
	void End()
	{
		System.Diagnostics.StackFrame sf = new System.Diagnostics.StackFrame(0, true);
		MyDebugLogger.Log("FlyItem::" + sf.GetMethod().Name + " - _type : " + _type);
		if (_type == FlyItemType.eCherry)
		{
			PopupResult.instance.arriveCherry = true;
			Destroy(gameObject);
		}
		else if (_type == FlyItemType.eExp)
		{
			PopupResult.instance.arriveExp = true;	
			Destroy(gameObject);
		}
		else if (_type == FlyItemType.eClover)
		{
			arriveClover = true;	
		}
	}

	void Update ()
	{
	}
}
