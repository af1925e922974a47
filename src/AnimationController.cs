using UnityEngine;

/// <summary>
/// Plays and blends the clips of a puppet's Animation by name.
/// </summary>
public class AnimationController
{
	Animation animation;

	public AnimationController(Animation animation)
	{
		this.animation = animation;
	}

	public bool IsPlaying(string name)
	{
		return animation.IsPlaying(name);
	}

	public AnimationState GetState(string name)
	{
		return animation[name];
	}

	public float GetAnimationLength(string name)
	{
		return animation[name].length;
	}

	public void Play(string name, bool loop)
	{
		Prepare(name, loop);
		animation.Play(name);
	}

	public void Blend(string name, float blendTime, bool loop)
	{
		Prepare(name, loop);
		animation.CrossFade(name, blendTime);
	}

	/// <summary>
	/// Blends to the clip starting at the given normalized time.
	/// </summary>
	public void BlendAt(string name, float blendTime, bool loop, float normalizedTime)
	{
		Blend(name, blendTime, loop);
		animation[name].normalizedTime = normalizedTime;
	}

	void Prepare(string name, bool loop)
	{
		AnimationState state = animation[name];
		state.wrapMode = loop ? WrapMode.Loop : WrapMode.Once;
		// A clip that is not running starts from its beginning.
		if (!animation.IsPlaying(name))
			state.time = 0f;
	}
}
