/*
 * Holds each pawn's combat stats, physics settings and animation-name table, along with helpers
 * for damage rolls, healing and finding child bones. Unity runs Awake when the component is added,
 * which sizes aniNameArray and lets the subclass fill it. Callers then run Init(owner) to store
 * the owner and set defaults, and subclass overrides adjust these after calling the base. Damage
 * and defense add an upgrade bonus built from a per-instance level and a static step shared by all
 * pawns.
 */
using UnityEngine;

// Pawn의 공통적인 정보를 가지는 클래스.
// Actor에서 생성할 수 있다.
// 용병인지, 적인지 등등 데이터에 관련된 정보를 가짐

public class PawnBaseData : MonoBehaviour
{
	// aniNameArray 인덱스
	protected const int			STATE_IDLE					= 0;
	/// <summary>
	/// These are indices into aniNameArray, which holds PAWN_REDUNDANT_MAX (37) entries, so every
	/// index must stay below 37. Slots 1, 6, 10, 15, 29 and 36 are never named.
	/// </summary>
	protected const int			STATE_WALK					= 2;
	protected const int			STATE_RUN					= 3;
	protected const int			STATE_WEAPON01				= 4;
	protected const int			STATE_WEAPON02				= 5;
	protected const int			STATE_WEAPON03				= 7;
	protected const int			STATE_WEAPON04				= 8;
	protected const int			STATE_DMG01					= 9;
	protected const int			STATE_DIE					= 11;
	protected const int			STATE_REVIVAL				= 12;
	protected const int			STATE_OVERINPUT				= 13;
	protected const int			STATE_JOB01					= 14;
	protected const int			STATE_JOB04					= 16;
	protected const int			STATE_JOB05					= 17;
	protected const int			STATE_JOB10					= 18;
	protected const int			STATE_JOB11					= 19;
	protected const int			STATE_JOB12					= 20;
	protected const int			STATE_JOB06					= 21;
	protected const int			STATE_WIN					= 22;
	protected const int			STATE_CUTSCENE_APPEAR		= 23;
	protected const int			STATE_CUTSCENE_APPEAR_RE	= 24;
	protected const int			STATE_JOB07					= 25;
	protected const int			STATE_JOB08					= 26;
	protected const int			STATE_JOB09					= 27;
	protected const int			STATE_JOB13					= 28;
	protected const int			STATE_JOB14					= 30;
	protected const int			STATE_REDUNDANT				= 31;
	protected const int			STATE_JOB15					= 32;
	protected const int			STATE_JOB16					= 33;
	protected const int			STATE_JOB17					= 34;
	protected const int			STATE_JOB18					= 35;
	protected const int			PAWN_REDUNDANT_MAX			= 37;

	protected const string		MAIN_SHADOW_DUMMY_NAME		= "main_link_dummy";

	/// <summary>
	/// These are static, so one value is shared by all pawns. GetDefaultDmg multiplies it by
	/// (upgradeAttack − 1), so a level-3 pawn with a step of 1 gains +2.
	/// </summary>
	public static int upgradeAddtionalAttack	= 1;
	public static int upgradeAddtionalDefense	= 1;



	/// <summary>
	/// This is the per-pawn upgrade level, and level 1 adds no bonus.
	/// </summary>
	public int upgradeAttack					= 1;
	public int upgradeDefense					= 1;

	public GameObject			ownerGO;
	public string[]				aniNameArray;
	public ActorType			actorType;
	public CharClass			charClass;		// 전사,도적,등등
	public int					hp;				// 현재 체력
	public int					maxHp;			// 최대 체력
	public int					damage;			// 정규 데미지
	public int					rangeDmg;		// 사격 데미지
	public int					skillDmg;		// 스킬 데미지
	public int					defense;		// 방어력
	public float				attackSpeed			= 1.0f;		// 공격 속도, 적용 x
	public float				attackDelay;		// 공격 딜레이
	public float				attackRange;		// 공격 범위
	public float				attackedRange;		// 피격에 피격 범위
	public float				runSpeed;			// 이동 속도
	public float				minDamageRate		= 0.9f;
	public float				maxDamageRate		= 1.1f;
	public float				skill1;
	public float				skill2;

	// Projectile을 쏠 시작점을 결정
	public Transform			projectileTrans;
	public Transform			shadowDummyTransform;
	public string				pawnShadowDummyName;
	//--------------------------------------------------
		
	public bool					hasRigidbody;
	public float				colliderRadius;
	public Vector3				colliderCenter;
	public float				rigidbodyDrag;		// Rigidbody Component Drag
	public float				rigidbodyAngularDrag;		// Rigidbody Component Angular Drag
															// Rigidbody Component Constraints
	public RigidbodyConstraints rigidbodyConstraints;
	
	public string				endOfBladeBoneName	= string.Empty;
	
	//--------------------------------------------------

	public BaseActor ActorOwner
	{
		get
		{
			// The component is looked up on the owner on every read, so Init must have set ownerGO
			// first.
			return ownerGO.GetComponent<BaseActor>();
		}
		private set { }
	}

	protected virtual void Awake()
	{
		// The array is built here rather than in Init because AddComponent runs Awake at once. As
		// a result, InitAnimNames overrides fill the table before any Init call and cannot rely on
		// values that Init sets.
		aniNameArray			= new string[PAWN_REDUNDANT_MAX];
		InitAnimNames();
	}

	public virtual void Init(GameObject owner)
	{
		ownerGO					= owner;
		// These are neutral defaults. Subclasses call this method first and then overwrite only
		// the fields they need.
		actorType				= ActorType.Npc;
		hp						= 100;
		maxHp					= 100;
		runSpeed				= 2.0f;
		defense					= 0;
		attackDelay				= 5.0f;
		attackRange				= 10.5f;
		attackSpeed				= 1.0f;

		hasRigidbody			= true;
		colliderRadius			= 0.5f;
		colliderCenter			= Vector3.zero;
		rigidbodyDrag			= 8.0f;
		rigidbodyAngularDrag	= 8.0f;
		// These constraints keep a physics-driven pawn upright and at a fixed height.
		rigidbodyConstraints	= RigidbodyConstraints.FreezeRotation|RigidbodyConstraints.FreezePositionY;
		// skill parameter
		skill1					= 0.0f;
		skill2					= 0.0f;

		// 저사양 환경에서는 폴리곤을 아끼기 위해 일부밖에 없는 몬스터들 그림자 제거
		if (StructureController.GetSystemPerformance() == SystemPerformance.LOW && ownerGO != null)
		{
			Transform shadowObj = ownerGO.transform.FindChild("shadow_opacity_001");
			if (shadowObj != null)
				Destroy(shadowObj.gameObject);
		}
	}
	
	protected virtual void InitAnimNames()
	{
		aniNameArray[STATE_RUN]				= "run";
		aniNameArray[STATE_WEAPON02]		= "weapon02";
		aniNameArray[STATE_DMG01]			= "demage01";
	}

	public virtual void Heal(float plusHP)
	{
		// A missing or dead actor gets no heal and no effect.
		if(ActorOwner == null || ActorOwner.IsDie())
		{
			return;
		}

		// Values above 1 are absolute hit points, and values of 1 or below are a fraction of
		// maxHp. With maxHp 300, 25 adds 25, 0.25 adds 75 and 1.0 restores all 300. The sum is
		// then clamped to 0..maxHp.
		if(plusHP > 1.0f)
		{
			hp									+= (int)plusHP;
		}
		else
		{
			hp									+= (int)(maxHp*plusHP);
		}

		hp										 = Mathf.Clamp(hp, 0, maxHp);

		// Effect
		GameObject healParticle					= Instantiate((GameObject)Singleton<ResourceMgr>.instance.Load("Prefab/fx_posion_02")) as GameObject;
		healParticle.name						= "fx_posion_02";
		
		// The prefab's own height becomes an offset above the pawn, and parenting makes the effect
		// follow the pawn.
		float offsetY							= healParticle.transform.position.y;
		healParticle.transform.rotation			= Quaternion.Euler(0, gameObject.transform.rotation.eulerAngles.y+60.0f, 0);
		healParticle.transform.position			= gameObject.transform.position+new Vector3(0, offsetY, 0);
		healParticle.transform.parent			= gameObject.transform;
		healParticle.gameObject.GetComponent<ActorAnimNotifier>().actorOwner 
												= ActorOwner;
	}

	// @ 보정 분리 *
	// 현재 HP의 %
	public virtual float GetHPRate()
	{
		return (float)hp/(float)maxHp;
	}
	
	// @ 보정 분리 *
	// 캐릭터 타입 개별 설정
	public void SetCharClass(CharClass charClass)
	{
		this.charClass			 = charClass;
	}

	// @ 보정 분리 *
	// 근접 데미지 받기
	public virtual int GetDamage()
	{
		return GetDefaultDmg(damage);
	}

	// @ 보정 분리 *
	// 원거리 데미지 받기
	public virtual int GetRangeDamage()
	{
		return GetDefaultDmg(rangeDmg);
	}

	// @ 보정 분리 *
	// 스킬 사용시 데미지	
	public virtual int GetSkillDamage()
	{
		return GetDefaultDmg(skillDmg);
	}

	private int GetDefaultDmg(int dmg)
	{
		float attValue		 = dmg +
							  (upgradeAttack-1)*upgradeAddtionalAttack;
		float minDmg		 = attValue*minDamageRate;
		float maxDmg		 = attValue*maxDamageRate;
		// The int overload of Random.Range excludes its upper bound. For example, dmg 20 at level
		// 1 with the default 0.9 and 1.1 rates gives Range(18, 22), so 18 to 21.
		return UnityEngine.Random.Range((int)minDmg, (int)maxDmg);
	}

	// @ 보정 분리 *
	// 방어력
	public virtual int GetDefense()
	{
		return defense +
			  (upgradeDefense-1)*upgradeAddtionalDefense;
	}
	
	// @ 보정 분리 *
	// 발사체 시작 위치
	public virtual Vector3 GetProjectileStartPos()
	{
		// When no projectile bone is set, this falls back to one unit above the pawn.
		return (projectileTrans != null) ? projectileTrans.position : transform.position + new Vector3(0.0f, 1.0f, 0.0f);
	}

	public Transform GetShadowDummy()
	{
		// The first match is cached. When none is found the field stays null, and the search runs
		// again on the next call.
		if(shadowDummyTransform == null)
		{
			Transform[] childTransforms		= ownerGO.GetComponentsInChildren<Transform> ();
			foreach(Transform child in childTransforms)
			{
				if(child.name == pawnShadowDummyName )
				{
					shadowDummyTransform	= child;
					break;
				}
			}
		}
		
		return shadowDummyTransform;
	}


	public static Transform GetTransformByName(GameObject o, string name)
	{
		// GetComponentsInChildren includes o itself and, by default, only active children. The
		// first name match is returned, or null if there is none.
		Transform[] childTransforms		= o.GetComponentsInChildren<Transform> ();
		foreach(Transform child in childTransforms)
		{
			if(child.name == name )
			{
				return child;
			}
		}
		return null;
	}
}
