/*
 * Holds one spike team's name, template, players, goal transform and goal count.
 */
using UnityEngine;

[System.Serializable]
public class SpikeTeam
{
	public string name = "";
	public TemplateID templateID;
	public ListX<SpikeGlatorian> players = new ListX<SpikeGlatorian>();


	public Transform goal;
	public int goals;
}
