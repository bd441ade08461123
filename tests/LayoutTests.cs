/*
 * Drives one session from the opening screen through a one-player game into the statistics screen,
 * checking what the layout helpers have set on labels, anchors and scales, and that no errors are
 * logged.
 */
using UnityEngine;
using Xunit;

public class LayoutTests
{
	[Fact]
	public void TheLayoutHelpersThatTheScenesAttachDoTheirWork()
	{
		using (var s = new Session())
		{
			string screen = s.Show();
			Assert.Contains("label title shadow: Reversi 2", screen);
			Assert.Contains("label tip:", screen);
			Assert.Contains("button Play services", screen);
			Assert.Equal(576, Session.Find<textMaxWidthPercent>().GetComponent<UILabel>().lineWidth);
			Assert.Null(Session.Find<AdsSize>());
			// 1/6 - 0.5 is about -0.3333, compared to four decimal places.
			Assert.Equal(1f / 6 - .5f, Session.Find<alignXAnchors>().GetComponentsInChildren<UIAnchor>()[0].relativeOffset.x, 4);
			s.Run("wait 3");
			Assert.DoesNotContain("label tip:", s.Show());
			GameTests.OnePlayer(s);
			Assert.Equal(Screen.width, Session.Find<FillWithMargin>().transform.localScale.x);
			Assert.Equal("Coin01", Session.Find<PieceSprite>().ui.spriteName);
			s.Run("click Menu", "click Statistics");
			Assert.Equal(100, Session.Find<proportions>().transform.localScale.x);
			Assert.Empty(s.Errors());
		}
	}
}
