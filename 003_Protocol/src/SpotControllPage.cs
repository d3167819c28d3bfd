/*
 * Zoom-controlled spot marker. Each frame, after the base update, it plays its animation only when
 * system performance is BEST and stops it otherwise.
 */
using UnityEngine;

public class SpotControllPage : GUIZoomControll 
{
	public float destX;
	public float destY;
	
	public float speed = 100;
	
	bool toggleX = true;
	bool toggleY = true;
	
	public enum MoveType
	{
		Vertical = 0,
		Heartbeat
	}
	public MoveType moveType = MoveType.Vertical;
	
	float
		offSetX = 0.0f,
		offSetY = 0.0f;
	

	public Animation mAni;
	Vector3 heartbeatScale = new Vector3(0.7f, 0.7f, 0.7f);
	

	void Start()
	{
		InitGetSpriteRoot();		
	}
	

	protected override void Update()
	{
		base.Update();

		// 부하가 적고 최상의 성능일때만 애니메이션 요정이 날게..
		if(StructureController.GetSystemPerformance() == SystemPerformance.BEST)
			mAni.Play();
		else
			mAni.Stop();
	}
	
}
