using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Rules that no host script reaches: the game's own objects, run in the test process.</summary>
[Xunit.Collection("InProcess")]
public class RuleTests
{
	[Fact]
	public void AwardSortPutsNullsLastAndKeepsTwoNullsEqual()
	{
		GameObject go = Engine.NewAsset("Awards");
		Award award = go.AddComponent<FightsWonAward>();
		List<Award> awards = new List<Award> { null, award, null };
		awards.Sort(new Award.Comparer());
		Assert.Same(award, awards[0]);
		Assert.Equal(0, new Award.Comparer().Compare(null, null));
	}

	[Fact]
	public void BannerStillFollowsTheSelectionAfterBeingDisabledAndEnabled()
	{
		Storage.directory = "/";
		Application.persistentDataPath = Host.NewSave();
		GameObject go = new GameObject("Banner");
		MeshRenderer renderer = go.AddComponent<MeshRenderer>();
		ShowBanner banner = go.AddComponent<ShowBanner>();
		banner.glatorianID = GlatorianID.Berix;
		Engine.Step();
		// Berix is neither the avatar nor beaten: Start hides the banner.
		Assert.False(renderer.enabled);

		renderer.enabled = true;
		banner.enabled = false;
		banner.enabled = true;
		GameController.get.SendSignal("GlatorianSelected");
		Assert.False(renderer.enabled);
		Object.Destroy(go);
	}

	[Fact]
	public void AnyStateThatEndsAStunGivesTheColliderBack()
	{
		GameObject go = new GameObject("Stunned");
		SpikeGlatorian glatorian = go.AddComponent<SpikeGlatorian>();
		glatorian.templateID = TemplateID.Gresh;
		glatorian.TackleImpact();
		Assert.True(glatorian.puppetCollider.isTrigger);
		// Idle cancels the stun's coroutine before it restores the collider.
		glatorian.Idle();
		Assert.False(glatorian.puppetCollider.isTrigger);
		Object.Destroy(go);
	}
}
