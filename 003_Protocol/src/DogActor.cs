/*
 * Drives a dog actor. Init gives it a trigger sphere collider when it has none, installs its Idle
 * and Other states and starts in Idle. Idle hands off to Patrol on its first update. Other plays
 * its animation once and counts down the clip length before going back to Idle. PlaySound plays
 * one fixed clip.
 */
using UnityEngine;

public class DogActor : BaseActor
{
    
    public DogActor()
        : base()
    {

    }
    public override void Init(PawnBaseData data, GUIControllerBase guiPage)
    {
        base.Init(data, guiPage);
    

        // The added collider has radius 0.75 and sits 0.8 up and 0.5 forward. It is a trigger, so
        // it reports overlaps without blocking movement.
        if (base.collider == null)
        {
            myCollider = base.gameObject.AddComponent<SphereCollider>() as SphereCollider;
            myCollider.radius = 0.75f;
            myCollider.center = new Vector3(0, 0.8f, 0.5f);
            myCollider.isTrigger = true;
        }

        // Both states are registered before the ChangeState below, which looks Idle up through
        // GetNewState.
        States[(int)EActorState.Idle] = new DogIdleState(this);
        States[(int)EActorState.Other] = new DogOtherState(this);       

        //ChangeState
        StateMachine.ChangeState(GetNewState(EActorState.Idle));
    }

    public void PlaySound()
    {
        SoundMgr.instance.PlayClip("Sound/Build/sound_effect_myland_dog");
    }


    #region State
    public class DogIdleState : State<BaseActor>
    {
        public DogActor owner;

        public DogIdleState(DogActor owner)
        {
            this.owner = owner;
        }
        public override void Enter()
        {
            AnimationController.Play(owner, EAnimNames.idle01, true, false, true);
        }

        public override void Update()
        {
            // Both branches pick Patrol, so whatever the node count, the dog leaves Idle on its
            // first update. nodeList must not be null here, since its Length is read.
            if (owner.nodeList.Length > 0)
            {
                owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Patrol));
            }
            else if (owner.nodeList.Length == 0)
            {
                owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Patrol));
            }
        }
    }
    
    public class DogOtherState : State<BaseActor>
    {
        public DogActor owner;
        private float animLength;
        private Quaternion targetRotation;

        public DogOtherState(DogActor owner)
        {
            this.owner = owner;
        }
        public override void Enter()
        {
            AnimationController.Play(owner, EAnimNames.other, true, true, true);
            animLength = AnimationController.GetAnimLength(owner, EAnimNames.other);
        }

        public override void Update()
        {
            // animLength is set on Enter from the clip length and drained by frame time. On the
            // first frame it drops below zero, the dog switches to Idle, so a 2-second clip ends
            // just after 2 seconds.
            animLength -= Time.deltaTime;
            if (animLength < 0f)
            {
                owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Idle));
            }
        }
    }
    #endregion
}
