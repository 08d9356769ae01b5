/*
 * Runs one summoned animal's life and its strike on a boss. Start is a coroutine: it registers the
 * animal, computes its power, sets mesh and texture, plays the appear animation, then idles until
 * StartAttack or StartFriendPowerAttack sets attack. OnTriggerEnter turns power into damage and
 * score on each boss it touches and applies its info's two properties on the first hit. CoAttack
 * plays a brief slow-motion hit effect. After the attack animation, Start refreshes the bosses,
 * calls the next animal unless friend-summoned, and destroys the object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Animal : MonoBehaviour
{
	/// <summary>
	/// 에너미(보스) 오브젝트와 충돌하면 효과중 하나를 발동하는데, 기본적으로 체력만큼 스코어를 확보 한다.
	/// 우선적으로 허용하는 power만큼의 data를 백업하고 내가 현재 점수를 올리고 -> 상대방에게 (power, score)를 알려준다.
	/// 실제 데이터 연동은 보스의 onDamage 함수에서 Damage를 체크하면서 스코어를 올린다. 이때 상대방에게 체력이 없을경우 리턴하여
	/// 실제 스코어도 올라가지 않는다.
	/// 상대방이 Damage 체크를 하면서 만약 체력이 0이하가 된다면 UI에 뿌려지는 스코어는 이미 내가 눈으로 확인한 것이지 
	/// 리얼 스코어가 된 것이 아니라는 것이다. 따라서 이때는 상대방의 power를 참조하지 않고 실제 상대방 체력만큼 스코어를 올린다.
	/// </summary>
	
	public static Animal _currentAnimal = null;
	/// <summary>
	/// Start adds each animal here and OnDestroy removes it, so the list holds animals that have
	/// started and are not yet destroyed.
	/// </summary>
	public static List<Animal> _animalList = new List<Animal>();
	
	[NonSerialized]
	public Transform _transform;
	/// <summary>
	/// Awake finds this child by name, and Start and SetColor change its mesh, texture and color.
	/// </summary>
	GameObject _animalModel;
	
	[NonSerialized]
	public AnimalInfo _info;
	/// <summary>
	/// When true and a friend is selected in the shop popup, Start takes that friend's
	/// bestAnimalLevel as the upgrade level instead of _info.upgrade.
	/// </summary>
	[NonSerialized]
	public bool _friendBy;
	
	[NonSerialized]
	public Vector3 _startPos = Vector3.zero;
	
	bool _attack;
	
	public bool attack { get { return _attack; } set { _attack = value; } }
	
	/// <summary>
	/// Remaining damage budget. Start sets it, each hit subtracts what it dealt, and OnTriggerEnter
	/// ignores bosses once it reaches 0, so one animal can spread its power over several bosses.
	/// </summary>
	float _power;
	/// <summary>
	/// Only StartFriendPowerAttack sets this. It skips reward items, property effects and
	/// CallNextAnimal, and makes OnDestroy raise endFriendAnimalAttack.
	/// </summary>
	bool _friendAnimal;
	
	void Awake()
	{
		_currentAnimal = this;
		_transform = transform;
		// Needs a child named "animal model"; without it the .gameObject access throws.
		_animalModel = _transform.FindChild("animal model").gameObject;
		_animalModel.transform.localScale = Vector3.one * 800f;

		BoxCollider _bc = GetComponent<BoxCollider>();
		_bc.center = new Vector3(0f, 100, 100);
		_bc.size = new Vector3(100, 200, 200);
	}
	
	void OnDestroy()
	{
		_animalList.Remove(this);
		// CoAttack sets timeScale to 0.05, and destroying the object stops its coroutines before
		// they restore it, so the reset is repeated here.
		Time.timeScale = 1f;

		if(_friendAnimal)
		{
			GameManager.instance.endFriendAnimalAttack = true;
		}
	}
	
	public void StartAttack()
	{
		AnimalManager.instance.effectCall.gameObject.SetActive(false);
		attack = true;
	}
	public void StartFriendPowerAttack()
	{
		// 여기서 값설정은 필요없다. 각자 찾아 가야함(callfriend를 에너미 매니저에 전달)
		_friendAnimal = true;
		attack = true;
	}
	
	bool useProperty = false;
	
	void OnTriggerEnter(Collider other)
	{
		// Expects the boss collider two levels below the Boss component; a collider with no
		// grandparent throws here.
		Boss _boss = other.transform.parent.parent.GetComponent<Boss>();
		if(_boss != null && _power > 0 && _boss.energy > 0)
		{
			Global.AudioPlay(Global.instance._audioAnimalCrash);
			float _damage = _power;

			// Damage is capped at the boss's energy: power 500 against energy 300 deals 300 and
			// leaves 200 for another boss.
			if(_boss.energy < _damage)
			{
				_damage = _boss.energy;
			}
			
			_power -= _damage;
			
			// no animal ability
			float _score = (int)(_damage * Global.animalAttackScore);
			// Score is damage times Global.animalAttackScore, truncated to int; with a factor of
			// 25, damage 300 gives 7500. The boss receives both values in OnDamage.
			Global._debugAnimalScore += (int)_score;
			Global._score += (int)_score;
			
			_boss.OnDamage(_damage, _score);
			
			if(Global.IsBossStage())
			{
				// make thunder
				for(int i=0;i<Global.bossThunderMake[Global.bossThunderMakeCount+1];++i)
				{
					// Thunder count is read at index bossThunderMakeCount+1, and the counter rises
					// after every boss-stage hit, so each hit uses the next table entry.
					BlockManager.instance.MakeThunder();
				}

				if(Global.bossThunderMake[Global.bossThunderMakeCount+1] > 0)
				{
					Global.AudioPlay(Global.instance._audioBlockRainbowGet);
				}

				Global.bossThunderMakeCount++;
			}
			
			// make reward
			if(Global.IsBossStage() && _friendAnimal == false)
			{
				Global._callAnimalCount++;
				
				BlockManager.instance.MakeRewardItem();
			}
			
			// useProperty makes the property effects fire once per animal even when it hits
			// several bosses.
			if(useProperty == false && _friendAnimal == false)
			{
				useProperty = true;
				
				// 속성
				if(_info._property == AnimalProperty.CHERRY)
				{
					for(int i=0;i<_info.propertyPower;++i)
					{
						// Cherries are staggered by 0.1 s each, so three cherries start at 0, 0.1
						// and 0.2 s.
						ItemCherry _itemCherry = NGUITools.AddChild(BlockManager.instance._panelBlock.gameObject, BlockManager.instance._objItemCherry.gameObject).GetComponent<ItemCherry>();
						_itemCherry._transform.position = _transform.position + Vector3.up*0.2f;
						_itemCherry.bigCherry = true;
						_itemCherry._twPosition.delay = 0.1f * i;
						_itemCherry.bigCherry = true;
						_itemCherry.OnPang();
					}
				}
				else if(_info._property == AnimalProperty.POISON)
				{
					GameObject _poison = Instantiate(AnimalManager.instance._effectPoison) as GameObject;
					// Poison is placed at a fixed world position, not at the animal.
					_poison.transform.position = new Vector3(0.55f, 1.56f, 5.51f);
					_poison.GetComponent<ItemPoison>().damage = _info.propertyPower;
					_poison.GetComponent<ItemPoison>().attackCount = _info.propertyCount;
				}
				else if(_info._property == AnimalProperty.TIME)
				{
					for(int i=0;i<_info.propertyCount;++i)
					{
						// Makes propertyCount time items, each with value propertyPower.
						BlockManager.instance.MakeTime(_info.propertyPower);
					}
				}
				else if(_info._property == AnimalProperty.SCOREBONUS)
				{
					Global.animalBonus += _info.propertyPower;
				}
				else if(_info._property == AnimalProperty.BOMB || 
				        _info._property == AnimalProperty.RAINBOW || 
				        _info._property == AnimalProperty.DRAINBOW || 
				        _info._property == AnimalProperty.SUPERBOMB)
				{
					for(int i=0;i<_info.propertyPower;++i)
					{
						// All four bomb-type properties produce propertyPower RAINBOW items.
						BlockManager.instance.MakeItemByAnimal(AnimalProperty.RAINBOW);
					}
				}
				
				// The second property is checked separately with the same branches, so both
				// properties can apply on one hit.
				if(_info._property2 == AnimalProperty.CHERRY)
				{
					for(int i=0;i<_info.propertyPower2;++i)
					{
						ItemCherry _itemCherry = NGUITools.AddChild(BlockManager.instance._panelBlock.gameObject, BlockManager.instance._objItemCherry.gameObject).GetComponent<ItemCherry>();
						_itemCherry._transform.position = _transform.position + Vector3.up*0.2f;
						_itemCherry.bigCherry = true;
						_itemCherry._twPosition.delay = 0.1f * i;
						_itemCherry.bigCherry = true;
						_itemCherry.OnPang();
					}
				}
				else if(_info._property2 == AnimalProperty.POISON)
				{
					GameObject _poison = Instantiate(AnimalManager.instance._effectPoison) as GameObject;
					_poison.transform.position = new Vector3(0.55f, 1.56f, 5.51f);
					_poison.GetComponent<ItemPoison>().damage = _info.propertyPower2;
					_poison.GetComponent<ItemPoison>().attackCount = _info.propertyCount2;
				}
				else if(_info._property2 == AnimalProperty.TIME)
				{
					for(int i=0;i<_info.propertyCount2;++i)
					{
						BlockManager.instance.MakeTime(_info.propertyPower2);
					}
				}
				else if(_info._property2 == AnimalProperty.SCOREBONUS)
				{
					Global.animalBonus += _info.propertyPower2;
				}
				else if(_info._property2 == AnimalProperty.BOMB || 
				        _info._property2 == AnimalProperty.RAINBOW || 
				        _info._property2 == AnimalProperty.DRAINBOW || 
				        _info._property2 == AnimalProperty.SUPERBOMB)
				{
					for(int i=0;i<_info.propertyPower2;++i)
					{
						BlockManager.instance.MakeItemByAnimal(AnimalProperty.RAINBOW);
					}
				}
			}
			

			
			// CoAttack receives the boss position at the moment of impact.
			StartCoroutine( CoAttack(_boss._transform.position) );
		}
	}
	
	IEnumerator CoAttack(Vector3 in_bossPos)
	{
		CameraFade.StartAlphaFade(new Color(1f, 1f, 1f, 0.7f), true, 0.2f, 0f, null);

		GameObject _efs = Instantiate(AnimalManager.instance._effectAttack) as GameObject;

		_efs.GetComponent<ParticleSystem>().Play();
		// The effect sits halfway between boss and animal, raised and pulled forward: boss (0,0,0)
		// and animal (2,0,0) give (1, 0.4, -0.2).
		_efs.transform.position = (in_bossPos + _transform.position) * 0.5f + new Vector3(0f, 0.4f, -0.2f);

		TweenNoise _tn = EnemyManager.instance._panelGame.GetComponent<TweenNoise>();
		_tn.Play(true);
		_tn.ResetToBeginning();

		// While timeScale is 0.05, Time.deltaTime shrinks too, so the loop times itself with
		// unscaled delta: 0.3 s real time is about 0.015 s game time.
		Time.timeScale = 0.05f;
		
		float timer = 0f;
		while(true)
		{
			timer += Global._deltaTimeNoScale;
			if(timer >= 0.3f)
			{
				break;
			}
			
			yield return null;
		}
		
		Time.timeScale = 1f;
		
		yield return null;
	}
	
	public void AnimalDestroy()
	{
		// Rewinds the appear animation and destroys the object after one second.
		animation.Rewind("animal appear");
		Destroy(gameObject, 1f);
	}
	
	IEnumerator Start()
	{
		_animalList.Add(this);
		
		int upgrade = _info.upgrade;
		
		if(_friendBy && PopupItemShopN._selectFriend != null)
		{
			upgrade = PopupItemShopN._selectFriend.bestAnimalLevel;
		}
		
		_power = Global.GetAnimalPower(_info, upgrade);
		
		_animalModel.GetComponent<MeshFilter>().mesh = _info._mesh;
		
		if(_info.tempMonster)
		{
			_animalModel.transform.localScale = Vector3.one * 720;
			
			// Picks the boss texture by slot. An index of -1 loads "m" plus the slot in three
			// digits (slot 7 gives "Texture/Boss/m007"); otherwise it loads index+1 (index 4 gives
			// "Texture/Boss/005").
			int ii = Global.instance._monsterData[Global.bossSlot-1].index;
			
			if(ii == -1)
			{
				_animalModel.renderer.material.mainTexture = Resources.Load("Texture/Boss/m"+ string.Format("{0:D3}", Global.bossSlot)) as Texture;
			}
			else
			{
				_animalModel.renderer.material.mainTexture = Resources.Load("Texture/Boss/"+ string.Format("{0:D3}", ii+1)) as Texture;
			}
			
		}
		else
		{
			// Normal animals load a texture named after their type enum value.
			_animalModel.renderer.material.mainTexture = Resources.Load("Texture/Animal/" + _info._type.ToString()) as Texture;
		}
		
		
		animation.Play("animal appear");
		while(animation.isPlaying)
		{
			yield return null;
		}
		
		animation.Play("animal idle");

		// Waits each frame until StartAttack or StartFriendPowerAttack sets attack.
		while(attack == false)
		{
			yield return null;
		}

		animation.Play("animal attack");
		while(animation.isPlaying)
		{
			yield return null;
		}

		yield return null;
		
		// Once the attack animation ends, each target boss is told to refresh its forward
		// movement.
		foreach(Boss boss in EnemyManager.instance._targetEnemy)
		{
			boss.RefleshMoveFront();
		}
		
		if(_friendAnimal == false)
		{
			AnimalManager.instance.CallNextAnimal();
		}
		
		Destroy(gameObject);
		yield return null;
	}
	
	public void SetColor(Color in_color)
	{
		_animalModel.renderer.material.color = in_color;
	}
}
