// The UI components at work in the scenes that hold them.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests {
    static Play Title() {
        var play = new Play();
        GameManager.Instance.tutorial_state.EndTutorial();
        play.Wait(1.2f);
        // Restarting on the same save makes the player a returning one, so the welcome popup
        // shows.
        play.Restart();
        play.Wait(0.1f);
        return play;
    }

    [Fact]
    public void PopupFadesInAndOutWithShadowAndMessageLabel() {
        using (Play play = Title()) {
            Image bg = play.Find("Welcome").GetComponent<Image>();
            Image black = play.Find("close").GetComponent<Image>();
            Text num = play.Text<Text>("num");
            Shadow shadow = play.Text<Shadow>("num");
            Assert.Equal(1f, bg.color.a);
            Assert.Equal(0.5f, black.color.a);
            Assert.Equal(1f, shadow.effectColor.a);
            Assert.Equal("おかえりなさい！\n放置中に稼いだお金です", play.Text<Text>("welcome").text);
            Assert.Null(play.Find("welcome").GetComponent<MessageClass>());
            // The tap runs one frame, so the fade is already under way in the checks that follow.
            play.Tap("close");
            Assert.InRange(black.color.a, 0.05f, 0.45f);
            Assert.InRange(num.color.a, 0.1f, 0.9f);
            play.Wait(GameHost.FrameStep);
            // One frame later the shadow's alpha is between the label's alpha and 0.9.
            Assert.InRange(shadow.effectColor.a, num.color.a, 0.9f);
            play.Wait(0.3f);
            // After 0.3 seconds the popup is inactive and its shadow is fully clear.
            Assert.False(bg.gameObject.activeSelf);
            Assert.Equal(0f, shadow.effectColor.a);
        }
    }

    [Fact]
    public void TouchBlockerDrawsNothing() {
        using (var play = new Play()) {
            // The blocker builds a mesh with zero vertices.
            Assert.Equal(0, play.Find("TouchBlock").GetComponent<GraphicCast>().PopulateMesh().currentVertCount);
        }
    }

    [Fact]
    public void SortingLayerSetsItsRenderersLayerAndOrder() {
        using (var play = new Play()) {
            play.Open(SceneManager.STATE.BATTLE);
            Renderer renderer = play.Find("ss").GetComponent<Renderer>();
            // The renderer on "ss" gets layer "Chara" and order 1.
            Assert.Equal("Chara", renderer.sortingLayerName);
            Assert.Equal(1, renderer.sortingOrder);
        }
    }
}
