using UnityEngine;

/// <summary>
/// The base of every character: an object that spawns a puppet (its model) for its template and
/// moves, turns and animates it.
/// </summary>
public class Agent : MonoBehaviour
{
	const string thornaxMountName = "SpikeBallMount_Loc";
	const string thornaxPropName = "SpikeThornaxProp";

	[SerializeField]
	TemplateID _templateID;
	Puppet _puppet;
	AnimationController _animationController;
	bool _visible = true;
	bool shown = true;
	bool sceneSet;
	Scene _scene;

	/// <summary>
	/// Setting another template replaces the puppet.
	/// </summary>
	public TemplateID templateID
	{
		get { return _templateID; }
		set
		{
			if (_puppet && value == _templateID)
				return;
			_templateID = value;
			SpawnPuppet();
		}
	}

	public Puppet puppet
	{
		get { return _puppet; }
	}

	public Collider puppetCollider
	{
		get { return _puppet ? _puppet.collider : null; }
	}

	public AnimationController animationController
	{
		get { return _animationController; }
	}

	public bool visible
	{
		get { return _visible; }
		set
		{
			_visible = value;
			ApplyVisibility();
		}
	}

	/// <summary>
	/// The scene this agent belongs to; an agent given none is in every scene.
	/// </summary>
	public Scene scene
	{
		get { return _scene; }
		set
		{
			_scene = value;
			sceneSet = true;
		}
	}

	public virtual bool inScene
	{
		get { return !sceneSet || Application.loadedLevelName == _scene.ToString(); }
	}

	public Vector3 position
	{
		get { return transform.position; }
		set { transform.position = value; }
	}

	public Quaternion rotation
	{
		get { return transform.rotation; }
		set { transform.rotation = value; }
	}

	/// <summary>
	/// Turns about the vertical axis only, so the agent stays upright.
	/// </summary>
	public void LookAt(Vector3 target)
	{
		Vector3 direction = target - position;
		direction.y = 0f;
		if (direction.sqrMagnitude > 0.000001f)
			rotation = Quaternion.LookRotation(direction);
	}

	public void LookAt(GameObject target)
	{
		LookAt(target.transform.position);
	}

	public Vector3 TransformDirection(Vector3 direction)
	{
		return transform.TransformDirection(direction);
	}

	/// <summary>
	/// Builds the placeholder model for templateID as a child: collider, renderer, animations,
	/// the thornax mount and the thornax prop.
	/// </summary>
	public virtual void SpawnPuppet()
	{
		if (_puppet) {
			_puppet.transform.parent = null;
			Destroy(_puppet.gameObject);
		}

		GameObject model = new GameObject(name + "_" + _templateID + "_Puppet");
		model.layer = Globals.AgentLayer;
		model.transform.parent = transform;
		model.transform.localPosition = Vector3.zero;
		model.transform.localRotation = Quaternion.identity;

		BoxCollider box = model.AddComponent(typeof(BoxCollider)) as BoxCollider;
		box.center = new Vector3(0f, 1f, 0f);
		box.size = new Vector3(0.8f, 2f, 0.8f);
		model.AddComponent(typeof(MeshRenderer));
		Animation clips = model.AddComponent(typeof(Animation)) as Animation;

		Transform mount = AddLocator(model.transform, thornaxMountName, new Vector3(0.35f, 1.3f, 0.45f));
		GameObject prop = AddLocator(mount, thornaxPropName, Vector3.zero).gameObject;
		prop.AddComponent(typeof(MeshRenderer));
		prop.SetActive(false);

		_puppet = model.AddComponent(typeof(Puppet)) as Puppet;
		_puppet.agent = this;
		_animationController = new AnimationController(clips);
		shown = true;
		ApplyVisibility();
	}

	static Transform AddLocator(Transform parent, string locatorName, Vector3 localPosition)
	{
		Transform locator = new GameObject(locatorName).transform;
		locator.parent = parent;
		locator.localPosition = localPosition;
		locator.localRotation = Quaternion.identity;
		return locator;
	}

	public void BlendAnimation(string animationName, float blendTime)
	{
		BlendAnimation(animationName, blendTime, true);
	}

	public void BlendAnimation(string animationName, float blendTime, bool loop)
	{
		if (_animationController != null)
			_animationController.Blend(animationName, blendTime, loop);
	}

	public void PlayAnimation(string animationName)
	{
		if (_animationController != null)
			_animationController.Play(animationName, true);
	}

	/// <summary>
	/// Shows or hides a prop (a named child of the puppet).
	/// </summary>
	public void SetPropVisibility(string propName, bool value)
	{
		FindChild(_puppet.transform, propName).gameObject.SetActive(value);
	}

	static Transform FindChild(Transform parent, string childName)
	{
		foreach (Transform child in parent) {
			if (child.name == childName)
				return child;
			Transform found = FindChild(child, childName);
			if (found)
				return found;
		}
		return null;
	}

	/// <summary>
	/// The puppet's renderers and collider are on only while the agent is visible and in scene.
	/// </summary>
	void ApplyVisibility()
	{
		bool show = _visible && inScene;
		if (!_puppet || show == shown)
			return;
		shown = show;
		foreach (Renderer r in _puppet.GetComponentsInChildren(typeof(Renderer)))
			r.enabled = show;
		_puppet.collider.enabled = show;
	}

	protected virtual void Start()
	{
		if (!_puppet)
			SpawnPuppet();
	}

	protected virtual void Update()
	{
		ApplyVisibility();
	}

	protected void OnDrawGizmos()
	{
		GizmoUtilities.DrawWireSphere(position, 0.5f, Color.white);
	}
}
