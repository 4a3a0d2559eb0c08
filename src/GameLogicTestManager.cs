/*
 * Scene singleton that keeps the list of game logic test data entries.
 */
using UnityEngine;

public class GameLogicTestManager : SceneSingletonMonoBehaviour<GameLogicTestManager>
{
	public System.Collections.Generic.List<GameLogicTestData> tests = new System.Collections.Generic.List<GameLogicTestData>();
}
