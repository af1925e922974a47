/*
 * Turns mouse clicks and hover position into world actions and a software cursor for the
 * exploration scenes. A single instance is kept through Awake and the lazy get property, and a
 * click sets callProcessClick so ProcessClick runs in the next Update using the ray saved in
 * lastClick. ProcessClick and UpdateMouseCursor cast the same nearest-first ray query: a
 * conversation agent, a trigger box or a BlockCursor object stops the search, otherwise a point on
 * the walkable mesh means walking. OnGUI draws the cursor chosen on that frame when the software
 * cursor option is on.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;

public partial class MouseController : MonoBehaviour {
	[System.Serializable]
	public class CursorInfo
	{
		public Texture2D icon;
		public Vector2 offset = Vector2.zero;
	}
	
	/// <summary>
	/// Orders hits nearest first, since RaycastAll returns them in no guaranteed order.
	/// </summary>
	public class RaycastHitDistanceComparer : IComparer<RaycastHit>
	{
		public int Compare(RaycastHit x, RaycastHit y)
		{
			if (x.distance < y.distance)
				return -1;
			else if (x.distance > y.distance)
				return 1;
			else
				return 0;
		}
	}
	
	private struct MouseClick
	{
		public bool doubleClick;
		public Ray mouseRay;
		public DateTime time;
		
		public MouseClick(bool doubleClick, Ray mouseRay, DateTime time)
		{
			this.doubleClick = doubleClick;
			this.mouseRay = mouseRay;
			this.time = time;
		}
	}
	
    private static MouseController instance = null;
	
	/// <summary>
	/// Double-click window of 350 milliseconds.
	/// </summary>
	private readonly TimeSpan doubleClickSpeed = new TimeSpan(TimeSpan.TicksPerMillisecond * 350);
	
	private InputMode inputMode;
	private MouseClick lastClick;
	
	private bool validMouseDown = false;
	
	private bool callProcessClick = false;
	
	public CursorInfo defaultCursor;
	public CursorInfo walkCursor;
	public CursorInfo talkCursor;
	public CursorInfo changeSceneCursor;
	public CursorInfo unavilableCursor;
	
	private MouseCursor cursor;
	
	/// <summary>
	/// Lazily finds the scene's instance on first use and runs Init on it; logs an error and
	/// returns null if none exists.
	/// </summary>
	public static MouseController get
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(MouseController)) as MouseController;
				if (instance == null) {
					Debug.LogError(string.Format("No input controller found in scene {0}", Application.loadedLevelName));
				} else {
					instance.Init();
				}
			}
			return instance;
		}
	}
	
	public static bool exist { get { return instance != null; } }
	
	/// <summary>
	/// A second instance destroys itself so the first one stays the singleton.
	/// </summary>
	void Awake()
	{
		if (instance != null && instance != this) {
			Destroy(gameObject);	
			enabled = false;
		} else {
			instance = this;
			instance.Init();	
		}
	}
	
	void Init()
	{
		canMove = true;
	}
	
	/// <summary>
	/// Reads and sets the CAN_MOVE flag in inputMode, leaving the other flags untouched.
	/// </summary>
	public bool canMove { 
		get {
			return (inputMode & InputMode.CAN_MOVE) == InputMode.CAN_MOVE;
		} set {
			inputMode = value == true ? (inputMode |= InputMode.CAN_MOVE) : (inputMode &= ~InputMode.CAN_MOVE);
		}
	}
	
	void OnEnable()
	{
		GUIController.get.processInput += this.ProcessInput;
	}
	
	void OnDisable()
	{
		if (GUIController.exist) {
			GUIController.get.processInput -= this.ProcessInput;
		}
	}

    public void Update() {
        // The hardware cursor stays visible in the editor, with the software cursor off, or while
        // the debug menu is open; otherwise it is hidden so the drawn cursor replaces it.
        if (Application.isEditor || !Options.softwareCursor || (DebugMenu.exist && DebugMenu.get.isOpen)) {
            Screen.showCursor = true;
        }
        else {
            Screen.showCursor = true;
            Screen.showCursor = false;
        }

        if (Options.softwareCursor) UpdateMouseCursor();
		
		if (callProcessClick) {
			ProcessClick();
			callProcessClick = false;
		}
	}
	
	/// <summary>
	/// Deferred so the raycast runs from Update rather than from the input callback.
	/// </summary>
	void TriggerProcessClick()
	{
		// We trigger a process click, i.e. check if we hit anything clickable.
		// In GTZ this simple means moving the character or, talking to a character.
		callProcessClick = true;
	}
	
	void ProcessClick()
	{
		// Clicks are ignored during cutscenes, fades, waits for the user, menus, or when movement
		// is disabled.
		if (canMove && !CameraController.get.cutscene && !CameraController.get.drawFade && !GUIController.get.waitingForUser && !Utilities.InMenu())
		{
			bool didSomething = false;
			
			// The mask keeps every layer except the player and ignore-raycast layers.
			RaycastHit[] hits = Physics.RaycastAll(lastClick.mouseRay, Mathf.Infinity, ~((1<<Globals.PlayerLayer)|(1<<Globals.IgnoreRaycastLayer)));
			System.Array.Sort(hits, new RaycastHitDistanceComparer());
			// The first matching hit wins, so nearer talkers, click triggers or BlockCursor
			// objects hide anything behind them.
			foreach (RaycastHit hitInfo in hits)
			{
				GameObject hitObject = hitInfo.collider.gameObject;
				if (hitObject.layer == Globals.AgentLayer) {
					Puppet p = hitObject.GetComponent(typeof(Puppet)) as Puppet;
					if (p != null) {
						if (p.agent is ConversationAgent) {
							Player.get.TalkTo(p.agent.name, false);
							didSomething = true;
							break;
						}
					}
				}
				else if (hitObject.layer == Globals.TriggerBoxLayer) {
					TriggerBox trigger = hitObject.GetComponent(typeof(TriggerBox)) as TriggerBox;
					if (trigger && trigger.triggerType == AREA_TRIGGER_TYPE.CLICK) {
						trigger.Fire();
						didSomething = true;
						break;
					}
				} else if (hitObject.tag == "BlockCursor") {
					didSomething = true;
					break;
				}
			}
			
			// With no object hit, the click walks the player to the point on the height mesh, but
			// only if the path mesh has a node there.
			if (!didSomething) {
				Vector3 pos = Vector3.zero;
				if (HeightFinder.get.GetMesh().GetPointFromRay(lastClick.mouseRay, out pos)) {
					if (PathFinder.get.GetMesh().GetNodeFromPosition(pos, true) != null) {
						Player.get.MoveTo(pos, false);
						didSomething = true;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// NONE yields a fresh CursorInfo with no icon; unknown values fall back to the default cursor.
	/// </summary>
	public CursorInfo currentCursor {
		get {
			switch (cursor) {
			case MouseCursor.NONE: return new CursorInfo();
			case MouseCursor.DEFAULT: return defaultCursor;
			case MouseCursor.WALK: return walkCursor;
			case MouseCursor.TALK: return talkCursor;
			case MouseCursor.CHANGE_SCENE: return changeSceneCursor;
			case MouseCursor.UNAVAILABLE: return unavilableCursor;
			default:
				if (Application.isEditor) {
					Debug.LogWarning(String.Format("Cursor type [{0}] not implemented", cursor));
				}
				return defaultCursor;
			}
		}
	}
	
	/// <summary>
	/// Mirrors ProcessClick's hit order so the cursor shows what a click would do: TALK, the
	/// trigger's own cursor, WALK, or UNAVAILABLE when no walkable point is under the mouse.
	/// </summary>
	void UpdateMouseCursor()
	{
		Ray mouseRay = CameraController.main.ScreenPointToRay(Input.mousePosition);
		
		cursor = MouseCursor.DEFAULT;
		if (!Utilities.InMenu()) {
		// In a running cutscene the cursor is hidden unless time is paused or a conversation is
		// active.
		if (CameraController.get.cutscene) {
			if (Time.timeScale != 0 && !ConversationAgent.isTalking) 
                cursor = MouseCursor.NONE;
			else
				cursor = MouseCursor.DEFAULT;
		}
		else if (GUIController.get.lastTooltip.Contains("<cursor_normal>"))
		{
			cursor = MouseCursor.DEFAULT;
		}
		else if (canMove && !GUIController.get.waitingForUser) 
		{
			RaycastHit[] hits = Physics.RaycastAll(mouseRay, Mathf.Infinity, ~((1<<Globals.PlayerLayer)|(1<<Globals.IgnoreRaycastLayer)));
			System.Array.Sort(hits, new RaycastHitDistanceComparer());
			bool foundSomething = false;
			foreach (RaycastHit hitInfo in hits)
			{
				GameObject hitObject = hitInfo.collider.gameObject;
				if (hitObject.layer == Globals.AgentLayer) {
					Puppet p = hitObject.GetComponent(typeof(Puppet)) as Puppet;
					if (p != null) {
						if (p.agent is ConversationAgent) {
							// Hit conversation agent
							cursor = MouseCursor.TALK;
							foundSomething = true;
							break;
						}
					}
				}
				else if (hitObject.layer == Globals.TriggerBoxLayer) {
					TriggerBox trigger = hitObject.GetComponent(typeof(TriggerBox)) as TriggerBox;
					if (trigger && trigger.cursor != MouseCursor.NONE) {
						cursor = trigger.cursor;
						foundSomething = true;
						break;
					}
				} else if (hitObject.tag == "BlockCursor") {
					foundSomething = true;
					break;
				}
			}
			
			if (!foundSomething)
			{
				Vector3 pos = Vector3.zero;
				if (HeightFinder.get.GetMesh().GetPointFromRay(mouseRay, out pos) && PathFinder.get.GetMesh().GetNodeFromPosition(pos, true) != null) {
					cursor = MouseCursor.WALK;
				} else { 
					cursor = MouseCursor.UNAVAILABLE;
				}
			} 
		}
		}
	}
	
	void OnGUI() {
		// A lower GUI depth draws on top, keeping the cursor above other GUI.
		GUI.depth = -100;
		if (Options.softwareCursor) DrawCursor(currentCursor);
	}
	
	void DrawCursor(CursorInfo cursorInfo)
	{
		if (cursor != MouseCursor.NONE) {
			if (cursorInfo != null && cursorInfo.icon != null) {
				// GUI y grows downward while mouse y grows upward, so y is flipped; e.g. height
				// 768 and mouse y 100 place the icon at 668 plus offset.
				var rect = new Rect(Input.mousePosition.x + cursorInfo.offset.x, Screen.height-Input.mousePosition.y + cursorInfo.offset.y, cursorInfo.icon.width, cursorInfo.icon.height);
				GUI.DrawTexture(rect, cursorInfo.icon);
			} else {
				// Without an icon the hardware cursor is shown instead.
				Screen.showCursor = true;
			}
		}
	}
}
