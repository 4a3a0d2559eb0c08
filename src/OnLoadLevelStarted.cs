/*
 * While its state is active, forwards each GameLoadingScreen.OnLoadSceneStarted as
 * onLoadSceneStarted, removing the handler on exit so the static event stops reaching an inactive
 * state.
 */
using UnityEngine;
using HutongGames.PlayMaker;


public class OnLoadLevelStarted : FsmStateAction
{
	public FsmEvent onLoadSceneStarted;

	public override void OnEnter ()
	{
		GameLoadingScreen.OnLoadSceneStarted += GameLoadingScreen_OnLoadSceneStarted;
		
		base.OnEnter ();
	}

	public override void OnExit ()
	{
		GameLoadingScreen.OnLoadSceneStarted -= GameLoadingScreen_OnLoadSceneStarted;
		
		base.OnExit ();
	}

	void GameLoadingScreen_OnLoadSceneStarted ()
	{
		Fsm.Event(onLoadSceneStarted);
	}
}
