/*
 * Groups serialized references to game-screen objects (dialogs, buttons, labels, result screens
 * and the replay list) so that a single UIObjects value hands all of them to whoever holds it.
 */
using System;
using UnityEngine;

/// <summary>
/// The parts of the game screen that Rules drives.
/// </summary>
[Serializable]
public class UIObjects
{
	public dialogRate rate;
	public GameObject backConfirm;
	public GameObject bottom_point_ref;
	public UICamera boundBottomUICamera;
	public GameObject saveButton;
	public GameObject undoButton;
	public GameObject settingsButton;
	public GameObject statsButton;
	public GameObject homeButton;
	public GameObject settings;
	public SettingsScript settingsScript;
	public GameObject SavedMessage;
	public GameObject piecesAlphaContainer;
	public UILabel nomoveText;
	public GoodJobScript goodJob;
	public GoodJobScript badJob;
	public GoodJobScript nullJob;
	public movsListScript replayObject;
}
