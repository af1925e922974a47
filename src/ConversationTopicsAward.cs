/*
 * Unlocks when the NPC_Layer_Done variable in InfoController, rounded to the nearest int, reaches
 * goal; a missing variable leaves it locked.
 */
using System.Collections;
using UnityEngine;

public class ConversationTopicsAward : Award
{
	public int goal;

	public override bool unlocked
	{
		get
		{
			Hashtable vars = InfoController.get.variables;
			if (vars.ContainsKey("NPC_Layer_Done") && Mathf.RoundToInt((float) vars["NPC_Layer_Done"]) >= goal) {
				return true;
			}
			return false;
		}
	}
}
