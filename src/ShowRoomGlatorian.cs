/*
 * Spawns a glatorian puppet for display, adds a hover highlight, a ShowCharacterSheet tooltip and
 * an AvatarClicked click signal to it, then starts the CombatIdle animation.
 */
using UnityEngine;

/*
 * Representation of a glatorian
*/

public class ShowRoomGlatorian : Glatorian
{
	public override void SpawnPuppet ()
	{
		base.SpawnPuppet ();
		
		//Mouse interaction scripts
		puppet.gameObject.AddComponent(typeof(HighlightOnMouseOver));
		TooltipOnMouseOver mouseToolTip = puppet.gameObject.AddComponent(typeof(TooltipOnMouseOver)) as TooltipOnMouseOver;
		mouseToolTip.tooltipString = "ShowCharacterSheet";
		SendSignalOnClick sendSignalOnClick = puppet.gameObject.AddComponent(typeof(SendSignalOnClick)) as SendSignalOnClick;
		sendSignalOnClick.signal = "AvatarClicked";

		PlayAnimation("CombatIdle");
	}
}
