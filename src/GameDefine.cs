/*
 * Holds shared static settings: socket state codes from 0 (SocketStateOK is unassigned and so
 * defaults to 0) to 4, a 60 fps frame rate and three scene names.
 */
using UnityEngine;

public class GameDefine
{
	public static int SocketStateOK; //状态良好
	public static int GameFrameRate = 60; //游戏帧率
	public static int SocketStateTimeOut = 1; //超时
	public static int SocketStateDisconnected = 2; //断线了
	public static int SocketStatePacketWrong = 3; //包有问题
	public static int SocketStateError = 4; //SocketError
	
	public static string SceneNameLogin = "LoginScene"; //登录场景
	public static string SceneNameUI = "MainUIScene"; //UI场景
	public static string SceneNameGamePlay = "GamePlayScene"; //战斗场景
}
