using UnityEngine;

public class FarmBase : MonoBehaviour {
	/// <summary>
	/// 식물 상태
	/// </summary>
	public enum EPlantsState {
		NONE,
		SELECTPLANT,        //심기
		SPROUT,             //새싹
		INTERMEDIATE,       //중간성장
		COMPLETE,           //거의완료
		DEAD                    //식물죽음
	};

	//밭이 식물을 심고 후 시간	
	public int decayTime;
	
	//기계가 생산하는 소요시간
	public int mProductTime;
	
	//기계가 생산하는 제품
	public int mProductIndex;	//real DB key
	
	//Plants State	
	public EPlantsState plantsState = EPlantsState.NONE;

	public virtual void _Start(){}

	public virtual void Init(){}

	/// <summary>
	/// Registers this plot with the farm manager at most once, so calling _Awake again never adds a
	/// duplicate entry, and resets the plant state to NONE.
	/// </summary>
	protected virtual void _Awake(){
		if(!ManagerBase<FarmMgr, FarmBase>.instance.list.Contains(this))
			ManagerBase<FarmMgr, FarmBase>.instance.Add(this);
		
		plantsState = EPlantsState.NONE;
	}

	void OnDestroy(){
		Destroy();
	}

	/// <summary>
	/// Unregisters from the farm manager; OnDestroy routes here so a destroyed plot never stays in
	/// the manager's list.
	/// </summary>
	public virtual void Destroy(){
		ManagerBase<FarmMgr, FarmBase>.instance.Remove(this);
	}

	public virtual void Refresh(){}
}
