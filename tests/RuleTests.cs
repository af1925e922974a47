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
}
