using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Adds an event at the end of every clip of each Bones2D armature below this object and forwards
/// it through onAnimationEnd.
/// </summary>
public class AnimationEventUtil : MonoBehaviour{

	/// <summary>
	/// 每个动画结束时附加的回调事件
	/// </summary>
	public UnityAction<AnimationEvent> onAnimationEnd;

	/// <summary>
	/// 动画额外增加的时长，有可能一些过渡动画之类的最后几帧不算，有需求的时候可以使用。
	/// </summary>
	public float animationLenthDelta = 0f;

	void Awake(){

	}

	protected void OnEnable () {
		
	}

	void Start(){

		AddAnimationEndEvents();
	}

	void Update () {
		
	}
	//给一个Gameobject节点下的所有动画加事件
	private void AddAnimationEndEvents(){
		Bones2D.Armature[] skeletonAnimaitons = GetComponentsInChildren<Bones2D.Armature>();
		foreach (var animationItem in skeletonAnimaitons)
		{
			Animator animator = animationItem.animator;//显式
			if(null== animator || null==animator.runtimeAnimatorController){
					// An armature with no animator or controller is skipped; the armatures after it
					// still get their events.
					continue;
			}
			//得到当前animator绑定的控制器
			RuntimeAnimatorController rac = animator.runtimeAnimatorController;
			//通过控制器获取当前控制器基本参数，
			AnimationClip[] acs = rac.animationClips;
			if(null == acs || acs.Length ==0){
					continue;
			}
			foreach(AnimationClip clip in rac.animationClips){
					// A clip that another user of the controller reached first already has its end event.
					if( null != clip && !System.Array.Exists(clip.events, e => e.functionName == "OnAnimationEnd")){
							AnimationEvent endEvent = new AnimationEvent();
							// Fires at clip length plus animationLenthDelta; a 1.2 s clip with
							// delta 0.1 fires at 1.3 s.
							endEvent.time = clip.length + animationLenthDelta ; 
							// Must match the OnAnimationEnd method name; the clip name goes along
							// so handlers can tell clips apart.
							endEvent.functionName = "OnAnimationEnd";
							endEvent.stringParameter = clip.name;
							clip.AddEvent(endEvent);
					} 
			} 
		}
	}
	//定制化的添加事情结束的回调事件
	private void AddAnimationEndEvent(){
		if(null == GetComponentInChildren<Bones2D.Armature>()){
			return ;
		}
		Animator animator = GetComponentInChildren<Bones2D.Armature>().animator;//显式
		if(null== animator || null==animator.runtimeAnimatorController){
				return;
		}
		//得到当前animator绑定的控制器
		RuntimeAnimatorController rac = animator.runtimeAnimatorController;
		//通过控制器获取当前控制器基本所有动画片段
		AnimationClip[] acs = rac.animationClips;
		if(null == acs || acs.Length ==0){
				return;
		}
		foreach(AnimationClip clip in rac.animationClips){
				if( null != clip){
						AnimationEvent endEvent = new AnimationEvent();
						endEvent.time = clip.length + animationLenthDelta ; 
						endEvent.functionName = "OnAnimationEnd";
						endEvent.stringParameter = clip.name;
						clip.AddEvent(endEvent);
				} 
		} 
	}
	//动画结束的的回调
	private void OnAnimationEnd(AnimationEvent ae){
		if( null != onAnimationEnd){
			onAnimationEnd(ae);
		}
	}

}
