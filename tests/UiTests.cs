/*
 * Checks three UI components on fresh scenes: which CarControlUI scheme stays active, how
 * CarInsideRadio bar heights move over simulated frames, and which sprite and visibility
 * TwoStateButton shows. Time is advanced with EngineHost.Frame.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiTests : SceneTest
{
	[Fact]
	public void CarControlUIKeepsOnlyTheChosenSchemeActive()
	{
		CarControlUI ui = EngineHost.Spawn<CarControlUI>("CarControlUI");
		ui.contrls = new[] { new GameObject(), new GameObject(), new GameObject() };
		Action[] shortcuts = { ui.ChangeTo1, ui.ChangeTo2, ui.ChangeTo3 };
		for(int id = 0;id < 3;id++)
		{
			// Switching to another scheme first makes the shortcut really change something; for
			// example, id 2 first selects 0. Calling ChangeCtrl(id) afterwards checks that picking
			// the same scheme again keeps it.
			ui.ChangeCtrl((id + 1) % 3);
			shortcuts[id]();
			Assert.Equal(Enumerable.Range(0, 3).Select(i => i == id), ui.contrls.Select(c => c.activeSelf));
			ui.ChangeCtrl(id);
			Assert.Equal(Enumerable.Range(0, 3).Select(i => i == id), ui.contrls.Select(c => c.activeSelf));
		}
	}

	[Fact]
	public void RadioBarsSwingWhilePlayingAndFallWhenStopped()
	{
		CarInsideRadio radio = EngineHost.Spawn<CarInsideRadio>("Radio");
		radio.bars = Enumerable.Range(0, 4).Select(i => (RectTransform)new GameObject().transform).ToArray();
		radio.StartPlay();
		float[] start = radio.bars.Select(b => b.sizeDelta.y).ToArray();
		// Low starts above and high below any expected height, so the first sampled frame replaces
		// both.
		float[] low = start.Select(h => 200f).ToArray(), high = start.Select(h => 0f).ToArray();
		for(int frame = 0;frame < 200;frame++)
		{
			// 200 frames of 0.01 s make 2 s. Only the last 100 frames are sampled, which gives the
			// bars a full second to start swinging.
			EngineHost.Frame(0.01f);
			for(int i = 0;i < start.Length;i++)
			{
				Assert.Equal(15f, radio.bars[i].sizeDelta.x);
				if(frame < 100)
					continue;
				high[i] = Math.Max(high[i], radio.bars[i].sizeDelta.y);
				low[i] = Math.Min(low[i], radio.bars[i].sizeDelta.y);
			}
		}
		for(int i = 0;i < start.Length;i++)
		{
			// Start heights lie in 0 to 29, peaks reach 49.9 to 112, and lows return to within 0.5
			// of the start.
			Assert.InRange(start[i], 0f, 29f);
			Assert.InRange(high[i], 49.9f, 112f);
			Assert.InRange(low[i], start[i], start[i] + 0.5f);
		}

		radio.StopPlay();
		// 25 frames of 0.05 s make 1.25 s after stopping, by which time every bar must be exactly
		// 15 wide and 0 high.
		EngineHost.Frame(0.05f, 25);
		Assert.All(radio.bars, b => Assert.Equal(new Vector2(15f, 0f), b.sizeDelta));
	}

	static TwoStateButton Button(bool isHide, out Image image)
	{
		image = EngineHost.Spawn<Image>("Button");
		TwoStateButton button = image.gameObject.AddComponent<TwoStateButton>();
		// Three distinct sprites let Assert.Same tell exactly which icon was chosen.
		button.icons = new[] { new Sprite(), new Sprite(), new Sprite() };
		button.isHide = isHide;
		return button;
	}

	[Fact]
	public void TwoStateButtonShowsOnlyWhenSelected()
	{
		TwoStateButton button = Button(false, out Image image);
		button.ChangeToSelect();
		Assert.Same(button.icons[1], image.sprite);
		Assert.True(image.gameObject.activeSelf);
		button.ChangeToNormal();
		Assert.Same(button.icons[0], image.sprite);
		Assert.False(image.gameObject.activeSelf);
	}

	[Fact]
	public void TwoStateButtonChangeToHidesOnZeroUnlessIsHide()
	{
		foreach(bool isHide in new[] { false, true })
		{
			TwoStateButton button = Button(isHide, out Image image);
			// Index 0 shows icons[0] and stays visible only when isHide is true, while index 2 is
			// always visible.
			button.ChangeTo(0);
			Assert.Same(button.icons[0], image.sprite);
			Assert.Equal(isHide, image.gameObject.activeSelf);
			button.ChangeTo(2);
			Assert.Same(button.icons[2], image.sprite);
			Assert.True(image.gameObject.activeSelf);
		}
	}
}
