/*
 * Relays a character's animation-event callbacks to the message system. Most handlers wrap the
 * event kind, the name of the clip now playing and an optional payload in an ActorAnimNotifyEvent,
 * then send it through MessageDispatcher with actorOwner as both sender and receiver. The sound
 * handlers call SoundMgr instead. The two effect-ending handlers also destroy the object they are
 * attached to. If actorOwner is not set, the messaging handlers send nothing.
 */
using UnityEngine;

public class ActorAnimNotifier : MonoBehaviour
{
    //保存的时候使用类名 "ActorAnimNotifier",  将摄像机的行为挂接为此脚本，在事件列表中写函数就可以了
    //人物动作回调

    #region Data Member

    public BaseActor actorOwner;

    #endregion

    #region Constructor

    private ActorAnimNotifier(BaseActor owner)
    {
        actorOwner = owner;
    }

    #endregion

    #region Member Methods

    //通知状态机角色状态切换
    void StartAttack()
    {
        // Checked before GetCurPlayingAnimName is called, because that method dereferences
        // actorOwner without a check of its own.
        if (actorOwner != null)
        {
            MessageDispatcher.Instance.Discharge(actorOwner, actorOwner, new ActorAnimNotifyEvent(AnimNotifyEventType.StartAttack, GetCurPlayingAnimName()));
        }
    }

    //结束一个动作 ，参数为枚举类型的动作名
    void EndAnim(EAnimNames enumAniName)
    {
        if (actorOwner != null)
        {
            MessageDispatcher.Instance.Discharge(actorOwner, actorOwner, new ActorAnimNotifyEvent(AnimNotifyEventType.EndAnim, GetCurPlayingAnimName(), enumAniName));
        }
    }
    //载入伤害计算
    void DoSkillAction()
    {
        if (actorOwner != null)
        {
            MessageDispatcher.Instance.Discharge(actorOwner, actorOwner, new ActorAnimNotifyEvent(AnimNotifyEventType.DoSkillAction, GetCurPlayingAnimName()));
        }
    }
    //念头光环， 伤害显示
    void SpawnEffect(string effectName)
    {
        if (actorOwner != null)
        {
            MessageDispatcher.Instance.Discharge(actorOwner, actorOwner, new ActorAnimNotifyEvent(AnimNotifyEventType.SpawnEffect, GetCurPlayingAnimName(), effectName));
        }
    }
    //处理特效去除问题
    void EndEffect()
    {
        // Unity defers Destroy to the end of the frame, so the message below is still sent from
        // this object.
        Destroy(gameObject);

        if (actorOwner != null)
        {
            MessageDispatcher.Instance.Discharge(actorOwner, actorOwner, new ActorAnimNotifyEvent(AnimNotifyEventType.EndEffect, GetCurPlayingAnimName()));
        }
    }

    void EndEffectWhenChildObject()
    {
        // Destroys the topmost parent instead, for effects whose notifier sits on a child object;
        // the message type stays EndEffect.
        Destroy(gameObject.transform.root.gameObject);

        if (actorOwner != null)
        {
            MessageDispatcher.Instance.Discharge(actorOwner, actorOwner, new ActorAnimNotifyEvent(AnimNotifyEventType.EndEffect, GetCurPlayingAnimName()));
        }
    }

    //声音
    void PlaySound(string soundName)
    {
        // 播放音效
        SoundMgr.instance.PlayClip(soundName);
    }
    //播放随机
    void PlayRandomSound(string sounds)
    {
        // The argument lists candidate clips separated by '@', so "a@b" gives two clips to choose
        // from.
        SoundMgr.instance.PlayRandomClip(sounds.Split('@'));
    }

    //其他
    void SendOtherEvent()
    {
        if (actorOwner != null)
        {
            MessageDispatcher.Instance.Discharge(actorOwner, actorOwner, new ActorAnimNotifyEvent(AnimNotifyEventType.Other, GetCurPlayingAnimName()));
        }
    }

    string GetCurPlayingAnimName()
    {
        // Returns the first enabled legacy Animation state that is playing, or an empty string if
        // there is none.
        foreach (AnimationState state in actorOwner.gameObject.animation)
        {
            if (state.enabled == false)
                continue;
            if (actorOwner.gameObject.animation.IsPlaying(state.name))
            {
                return state.name;
            }
        }
        return string.Empty;
    }
    #endregion
}
