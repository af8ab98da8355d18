/*
 * Checks interface components one at a time. Each test builds GameObjects by hand, attaches the
 * game's components and moves simulated time forward with UnityPlayer.Frame or UnityPlayer.Run.
 * The constructor resets the player and points PlayerPrefs at a file only this instance uses.
 * Dispose resets again and deletes that file, so no test sees another's objects or saved values.
 * The audio tests also empty the manager's static pools before they play anything, because a reset
 * does not reach them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Rules the interface code relies on (tweens, buttons, greying, pooled audio), through the game's classes.
public class InterfaceRulesTests : IDisposable
{
	/// <summary>
	/// The GUID makes the path unique, so a test never reads prefs left behind by another test.
	/// </summary>
	readonly string prefs = Path.Combine(Path.GetTempPath(), "InterfaceRulesTests_" + Guid.NewGuid().ToString("N") + ".json");

	public InterfaceRulesTests()
	{
		UnityPlayer.Reset();
		// This is set before any component is created, so every PlayerPrefs read and write in the
		// test goes to this file.
		PlayerPrefs.filePath = prefs;
	}

	public void Dispose()
	{
		UnityPlayer.Reset();
		File.Delete(prefs);
	}

	[Fact]
	public void A_finished_tween_disables_itself_and_starts_the_tween_chained_to_it()
	{
		// As UI_LoseUI chains its target icons: the second waits disabled for the first to finish.
		Cyvotor_ScaleTween first = new GameObject("first").AddComponent<Cyvotor_ScaleTween>();
		// Setting toVector before anything plays gives the chained tween a target that can be told
		// apart from the default scale.
		Cyvotor_ScaleTween second = new GameObject("second").AddComponent<Cyvotor_ScaleTween>();
		second.toVector = new Vector3(2, 2, 2);
		int finished = 0;
		first.AddOnFinished(second.Play);
		second.AddOnFinished(() => finished++);
		// The second tween is disabled so it cannot run by itself; only the first one's finish
		// callback can start it.
		second.enabled = false;
		first.Play();

		// After 1.1 s the first tween has ended and enabled the second, which has not finished
		// yet. The next 1.1 s lets the second reach its scale of 2 and fire its own callback
		// exactly once.
		UnityPlayer.Run(1.1f);
		Assert.False(first.enabled);
		Assert.True(second.enabled);
		Assert.Equal(0, finished);

		UnityPlayer.Run(1.1f);
		Assert.False(second.enabled);
		Assert.Equal(1, finished);
		Assert.Equal(new Vector3(2, 2, 2), second.transform.localScale);
	}

	[Fact]
	public void GameHUD_hides_a_score_label_once_its_tween_ends()
	{
		GameObject hudObject = new GameObject("HUD");
		// The HUD stays inactive while its label and tween are attached, so its start-up code, run
		// by the next Frame, finds them in place.
		hudObject.SetActive(false);
		GameHUD hud = hudObject.AddComponent<GameHUD>();
		GameObject labelObject = new GameObject("Label");
		labelObject.transform.SetParent(hudObject.transform);
		hud.scoreLabel = labelObject.AddComponent<Text>();
		labelObject.AddComponent<Cyvotor_ScaleTween>();
		hudObject.SetActive(true);
		UnityPlayer.Frame();

		// At 0.5 s the label is still showing; at 1.5 s its tween has ended and has hidden it.
		Text label = hud.Show("100", Vector3.zero);
		UnityPlayer.Run(0.5f);
		Assert.True(label.gameObject.activeSelf);
		UnityPlayer.Run(1f);
		Assert.False(label.gameObject.activeSelf);
	}

	[Fact]
	public void The_loading_overlay_rewinds_its_tween_and_hides_when_it_ends()
	{
		GameObject overlay = new GameObject("Loading");
		overlay.SetActive(false);
		UI_LoadingUI loading = overlay.AddComponent<UI_LoadingUI>();
		loading.tween = overlay.AddComponent<Cyvotor_TweenRuntime>();
		Cyvotor_TweenRuntime.Tween track = new Cyvotor_TweenRuntime.Tween();
		track.type = Cyvotor_TweenType.PositionTween;
		track.to = new Vector3(0, 100, 0);
		track.duration = 0.5f;
		loading.tween.tweens = new[] { track };
		overlay.SetActive(true);

		UnityPlayer.Frame();
		Assert.True(overlay.activeSelf);
		Assert.False(UI_LoadingUI.getIsHide);
		UnityPlayer.Run(1f);
		Assert.False(loading.tween.enabled);
		Assert.True(UI_LoadingUI.getIsHide);
		Assert.False(overlay.activeSelf);
		// Played backwards, it ends at the track's start.
		Assert.Equal(Vector3.zero, overlay.transform.localPosition);
	}

	[Fact]
	public void A_grey_button_ignores_clicks_until_its_grey_is_cancelled()
	{
		GUI_TextBox box = new GameObject("Box").AddComponent<GUI_TextBox>();
		box.moreButton = new GameObject("More").AddComponent<GUI_Button>();
		GameObject clicked = null;
		box.AddButtonListener(go => clicked = go);

		box.moreButton.SetGrayShader();
		box.moreButton.onClick.Invoke();
		Assert.Null(clicked);

		box.moreButton.CancelGrayShader();
		box.moreButton.onClick.Invoke();
		Assert.Same(box.moreButton.gameObject, clicked);
	}

	[Fact]
	public void A_shop_row_and_its_pay_button_greyed_together_get_their_colours_back()
	{
		UI_StoreUI store = new GameObject("Store").AddComponent<UI_StoreUI>();
		GameObject row = new GameObject("Row");
		UI_StoreGoodsUI goods = row.AddComponent<UI_StoreGoodsUI>();
		row.AddComponent<GUI_Materials>();
		Image rowImage = row.AddComponent<Image>();
		rowImage.color = new Color(1, 0, 0, 1);
		GameObject pay = new GameObject("Pay");
		pay.transform.SetParent(row.transform);
		goods.payButton = pay.AddComponent<GUI_Button>();
		Image payImage = pay.AddComponent<Image>();
		payImage.color = new Color(0, 0, 1, 0.5f);
		store.goodsItems = new[] { goods };

		store.SetGoodsGrayShader();
		// Greying the red row makes its red and green channels equal.
		Assert.Equal(rowImage.color.r, rowImage.color.g);
		// The pay button is greyed together with its row, but its alpha of 0.5 is kept.
		Assert.Equal(payImage.color.r, payImage.color.b);
		Assert.Equal(0.5f, payImage.color.a);

		// Cancelling the grey must give back the exact colours each image had before.
		store.CancelGoodsGrayShader();
		Assert.Equal(new Color(1, 0, 0, 1), rowImage.color);
		Assert.Equal(new Color(0, 0, 1, 0.5f), payImage.color);
	}

	[Fact]
	public void A_finished_sound_returns_its_audio_object_to_the_pool()
	{
		// Clearing first ensures the audio object returned later comes from this test's pool and
		// not from a destroyed object of an earlier test.
		ClearAudioPool();
		AudioClip clip = new AudioClip();
		Cyvotor_AudioObject first = Cyvotor_AudioManager.inter.Play(clip);
		UnityPlayer.Run(0.5f);
		Assert.True(first.gameObject.activeSelf);

		UnityPlayer.Run(1f);
		Assert.False(first.gameObject.activeSelf);
		// A second Play with the pool holding the idle object must reuse that same instance.
		Assert.Same(first, Cyvotor_AudioManager.inter.Play(clip));
	}

	[Fact]
	public void Music_switched_off_and_on_resumes_on_the_same_audio_object()
	{
		ClearAudioPool();
		Cyvotor_AudioObject music = Cyvotor_AudioManager.inter.Play(new AudioClip(), true, false);
		Cyvotor_AudioManager.musiceOff = true;
		UnityPlayer.Run(2f);
		Assert.False(music.GetComponent<AudioSource>().isPlaying);

		Cyvotor_AudioManager.musiceOff = false;
		// No frame runs after switching music back on, so the flag alone must restart the same
		// AudioSource.
		Assert.True(music.GetComponent<AudioSource>().isPlaying);
	}

	// The manager's pool lists are static and outlive UnityPlayer.Reset; objects of earlier tests are gone.
	static void ClearAudioPool()
	{
		// These are the private static pool fields, looked up by name; if either is renamed,
		// GetField returns null and this line throws.
		foreach (string name in new[] { "playAudios", "hideAudios" })
			((IList)typeof(Cyvotor_AudioManager).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
	}

	[Fact]
	public void Flying_notes_reach_targets_off_the_zero_plane_and_go_back_to_the_pool()
	{
		FllowParticles particles = new GameObject("FllowParticles").AddComponent<FllowParticles>();
		particles.particleNote = new GameObject("ParticleNote").transform;
		particles.particleNote.gameObject.AddComponent<TrailRenderer>();
		UnityPlayer.Frame();
		// Both ends use z = 90, so the position check shows the note keeps that depth and is not
		// flattened to z = 0.
		particles.Spawn(new Vector3(0, 0, 90), new List<Vector3> { new Vector3(300, 200, 90) });

		// By 1.5 s the note has landed on its target, left the shown list and been deactivated for
		// reuse.
		UnityPlayer.Run(1.5f);
		Assert.Equal(new Vector3(300, 200, 90), particles.particleNote.position);
		Assert.Empty(particles.showFllowParticlesList);
		Assert.False(particles.particleNote.gameObject.activeSelf);
	}
}
