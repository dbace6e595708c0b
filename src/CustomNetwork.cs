/*
 * Talks to two servers through POST forms: an "index" field picks the operation and a "data" field
 * carries JSON. LOGIN posts to the certification address, then sets the game address, uuid and id
 * from the reply. It either creates the account or logs into the game server, and mIsLogin becomes
 * true along the way. The public upper-case methods run their request at once when logged in, or
 * poll each frame until mIsLogin is true. Each reply goes to a Get_ handler, which parses it with
 * SimpleJSON and updates Data, PlayerPrefs or Global. User data travels AES-encrypted as Base64.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Security.Cryptography;
using System.IO;
using SimpleJSON;
using Assets.Scripts;

public class CustomNetwork : MonoBehaviour {
	// 계정 인증용 (게임 서버 리스트 취득, 구글 ID 인증, 계정 유무 파악, 접속할 서버 주소 취득 등)
	string mServerAddress_cer;
	// 게임 용 (유저 데이터 취득, 게임 종료 시 정보 저장 등)
	string mServerAddress_game;


	// 일단 네트워크 연결이 성공적으로 완료 되었는지
	bool mIsLogin;
	// 계정이 존재 하는지
	bool mIsAccount;


	/// <summary>
	/// Callbacks held for one use: the game-login and create-account replies invoke any that are
	/// set, then clear them. call_pid is the pid passed to call_uuid_pid.
	/// </summary>
	Callback_None	call_none;
	Callback_uuid	call_uuid;
	Callback_uuid_pid call_uuid_pid;
	string call_pid;


	// 개발용 로그 출력
	public bool debug = true;

	/// <summary>
	/// Its UTF-8 bytes become the AES key, so it must encode to 32 bytes to match KeySize 256.
	/// </summary>
	const string key = "YOUR_32_BYTE_AES_KEY_PLACEHOLDER";


	// Use this for initialization
	void Start () {
		// Only the certification address has a default. The game address stays unset until a login
		// or is-account reply supplies server_address.
		mServerAddress_cer = "http://auth-server.example/index.php";
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SetAddress(string address) 			{ mServerAddress_cer = address; }
	public void SetAddressGame(string address) 		{ mServerAddress_game = address; }
	public bool IsLogin()							{ return mIsLogin; }
	public bool IsAccount()							{ return mIsAccount; }


	// ============================================ //

	#region

	// 3-1 버전
	public void VERSION_CHECK()			{ Version_Check(); }

	// 3-2 최초 로그인 및 게임 서버 입장
	public void LOGIN()																	
	{ 
		Debug.Log("Login ID :" + Data.pData.GetID());
		Login(Data.pData.GetID()); 
	}

	// 계정 연결 유무 파악 및 게임 실행
	public void CHECK_LOGIN_ACCOUNT(bool check, Callback_None call = null)
	{
		// The callback runs only when check is false. A true value does nothing here.
		if (check)
		{
		}
		else
		{
			if (call != null)
				call();
		}
	}

	// 최초 로그인 인지 판단
	public void IS_ACCOUNT(Callback_None call)		{ Is_Account(call); }

	// 계정 선택 팝업에서 서버 데이터 반영
	public void CHANGE_LOGIN()						{ Change_Login(); }

	// 계정 선택 팝업 유도 데이터 초기화
	public void CHANGE_PLAYER_DATA(bool setting)	{ Time.timeScale = 1f; Change_Player_Data(setting); }

	// 계정 미연동 시 로컬 데이터를 서버 데이터로 (최초 한 번 작동)
	public void GET_USER_DATA()
	{
		// Pattern shared by the upper-case methods below: run the request now, or defer the same
		// call through the polling WaitForLogin. The uuid is read when the call finally runs, not
		// when it is queued.
		if (IsLogin())
		{
			Get_User_Data(Data.pData.GetUUID());
		}
		else
		{
			StartCoroutine(WaitForLogin(delegate { Get_User_Data(Data.pData.GetUUID()); } ));	
		}
	}

	// 계정 연동 후 로컬 데이터를 서버 데이터로
	public void SET_USER_DATA()
	{
		if (IsLogin())
		{
			Set_User_Data(Data.pData.GetUUID());
		}
		else
		{
			StartCoroutine(WaitForLogin(delegate { Set_User_Data(Data.pData.GetUUID()); } ));	
		}
	}

	// 일단 로그인 성공 할 때까지 대기
	IEnumerator WaitForLogin(Callback_None call)
	{
		// Checks once per frame. If mIsLogin never becomes true, call never runs and this
		// coroutine keeps polling.
		while (!IsLogin())
		{
			yield return null;
		}
		
		call();
	}

	// 상점 데이터를 서버로부터 받아옴
	public void GET_SHOP_DATA()
	{
		if (IsLogin())
		{
			Get_Shop_Data();
		}
		else
		{
			StartCoroutine(WaitForLogin(delegate { Get_Shop_Data(); } ));	
		}
	}

	// 특가 아이템을 서버에 저장
	public void SET_SPECIAL_PURCHASE_DATA(string pid)
	{
		if (IsLogin())
		{
			Set_Special_Purchase_Data(Data.pData.GetUUID(), pid);
		}
		else
		{
			StartCoroutine(WaitForLogin(delegate { Set_Special_Purchase_Data(Data.pData.GetUUID(), pid); } ));	
		}
	}
	public void GET_SPECIAL_PURCHASE_DATA()
	{
		if (IsLogin())
		{
			Get_Special_Purchase_Data(Data.pData.GetUUID());
		}
		else
		{
			StartCoroutine(WaitForLogin(delegate { Get_Special_Purchase_Data(Data.pData.GetUUID()); } ));	
		}
	}
	#endregion


	// ============================================ //

	#region

	void Version_Check()
	{
		StartCoroutine(WaitForVersion_Check());
	}

	/// <summary>
	/// Index 1 on the certification server. The reply goes straight to Get_VersionCheck, which
	/// relies on CheckErrorCode to reject an empty or failed reply.
	/// </summary>
	IEnumerator WaitForVersion_Check()
	{
		WWWForm form = new WWWForm();
		form.AddField("index", "1");
		
		WWW url = new WWW(mServerAddress_cer, form);
		yield return url;

		if (debug) Debug.Log("=================> receive Version Check");
		
		Get_VersionCheck(url.text);
	}


	void Login(string id)
	{
		// Skips a second login while logged in. This is why the relogin paths clear mIsLogin
		// before calling LOGIN.
		if (IsLogin())
			return;

		if (debug) Debug.Log("=================> send Login");
		
		StartCoroutine(WaitForLogin(id));
	}

	/// <summary>
	/// This overload takes an id string and performs the login request. The Callback_None overload
	/// above only waits for login to finish.
	/// </summary>
	IEnumerator WaitForLogin(string id)
	{
		Data_id data = new Data_id();
		data.id = id;
		
		WWWForm form = new WWWForm();
		form.AddField("index", "2");
		form.AddField("data", JsonUtility.ToJson(data));
		
		WWW url = new WWW(mServerAddress_cer, form);
		yield return url;
		
		if (debug) Debug.Log("=================> receive Login Certification");
		
		// 요청 실패 시 네트워크 없음으로 처리
		if (!string.IsNullOrEmpty(url.error))
		{
			// A failed request marks the network as down and leaves mIsLogin false, so every
			// deferred request keeps waiting.
			Global.bConnectNetwork = false;
			yield break;
		}

		Get_Login(url.text);
	}


	void Check_Login_Account()
	{
		if (debug) Debug.Log("=================> send Check Login Account");
		
		StartCoroutine(WaitForCheckLoginAccount(Data.pData.GetID(), Global.pTP_GPS.Get_GPGS_ID()));
	}
	
	IEnumerator WaitForCheckLoginAccount(string id, string gid)
	{
		Data_CheckLogin data = new Data_CheckLogin();
		data.id = id;
		data.gid = gid;

		WWWForm form = new WWWForm();
		form.AddField("index", "5");
		form.AddField("data", JsonUtility.ToJson(data));
		
		WWW url = new WWW(mServerAddress_cer, form);
		yield return url;
		
		if (debug) Debug.Log("=================> receive Check Login Certification");
		
		Get_CheckLogin(url.text);
	}
	
	
	void Is_Account(Callback_None call)
	{
		if (debug) Debug.Log("=================> send Is Account");
		
		StartCoroutine(WaitForIsAccount(call));
	}
	
	IEnumerator WaitForIsAccount(Callback_None call)
	{
		Data_id data = new Data_id();
		// The lookup uses the Google Play Games id rather than the stored local id.
		data.id = Global.pTP_GPS.Get_GPGS_ID();
		
		WWWForm form = new WWWForm();
		form.AddField("index", "4");
		form.AddField("data", JsonUtility.ToJson(data));
		
		WWW url = new WWW(mServerAddress_cer, form);
		yield return url;
		
		if (debug) Debug.Log("=================> receive Is Account");
		
		Get_IsAccount(url.text);

		// The callback runs after the reply is parsed, whatever the result. Callers should read
		// IsAccount inside it.
		call();
	}


	void Change_Login()
	{
		if (debug) Debug.Log("=================> send Change Login");
		
		StartCoroutine(WaitForChangeLogin());
	}
	
	IEnumerator WaitForChangeLogin()
	{
		Data_ChangeLogin data = new Data_ChangeLogin();
		// Sends the device identifier, the Google id and the current uuid so the server can link
		// them. The reply is handled by Get_ChangeLogin.
		data.device_id = SystemInfo.deviceUniqueIdentifier;
		data.google_id = Global.pTP_GPS.Get_GPGS_ID();
		data.uuid = Data.pData.GetUUID();
		
		WWWForm form = new WWWForm();
		form.AddField("index", "3");
		form.AddField("data", JsonUtility.ToJson(data));
		
		WWW url = new WWW(mServerAddress_cer, form);
		yield return url;
		
		if (debug) Debug.Log("=================> receive Change Login");
		
		Get_ChangeLogin(url.text);
	}	


	void Change_Player_Data(bool setting)
	{
		if (debug) Debug.Log("=================> send Change Player Data");
		
		StartCoroutine(WaitForChangePlayerData(setting));
	}
	
	IEnumerator WaitForChangePlayerData(bool setting)
	{
		Data_ChangePlayerData data = new Data_ChangePlayerData();
		data.google_id = Global.pTP_GPS.Get_GPGS_ID();
		data.device_id = SystemInfo.deviceUniqueIdentifier;
		data.setting = setting;
		// Setting true sends an empty record: uuid 0, empty data, version 0. Otherwise the local
		// uuid, the encrypted PlayerData string and the local data version go with it.
		if (setting)
		{
			data.uuid = 0;
			data.user_data = string.Empty;
			data.version = 0;
		}
		else
		{
			data.uuid = Data.pData.GetUUID();
			data.user_data = AESEncrypt256(PlayerPrefs.GetString("PlayerData"), key);
			data.version = (int)Data.pData.GetDataVersion();
		}
		
		WWWForm form = new WWWForm();
		form.AddField("index", "17");
		form.AddField("data", JsonUtility.ToJson(data));
		
		// Posted to the game address, so a login or is-account reply must have set
		// mServerAddress_game first.
		WWW url = new WWW(mServerAddress_game, form);
		yield return url;
		
		if (debug) Debug.Log("=================> receive Change Player Data");
		
		Get_ChangePlayerData(url.text);
	}


	void Login_Game(int uuid)
	{
		if (debug) Debug.Log("=================> send Login Game");
		
		StartCoroutine(WaitForLoginGame(uuid));
	}
	
	IEnumerator WaitForLoginGame(int uuid)
	{
		Data_uuid data = new Data_uuid();
		data.uuid = uuid;
		
		WWWForm form = new WWWForm();
		form.AddField("index", "2");
		form.AddField("data", JsonUtility.ToJson(data));
		
		WWW url = new WWW(mServerAddress_game, form);
		yield return url;
		
		if (debug) Debug.Log("=================> receive Login Game");
		
		// Pending callbacks fire before the reply is parsed, even if the server reported an error.
		// Each receives the uuid stored by Get_Login.
		if (call_uuid != null)
		{
			call_uuid(Data.pData.GetUUID());
			call_uuid = null;
		}
		if (call_none != null)
		{
			call_none();
			call_none = null;
		}
		if (call_uuid_pid != null)
		{
			call_uuid_pid(Data.pData.GetUUID(), call_pid);
			call_pid = string.Empty;
			call_uuid_pid = null;
		}

		Get_Basic(url.text);
	}


	void Create_Account(string id, int uuid)
	{
		// For a new account, Get_Login has not yet set mIsLogin, so this guard passes.
		if (IsLogin())
			return;

		if (debug) Debug.Log("=================> send Create Account");
		
		StartCoroutine(WaitForCreateAccount(id, uuid));
	}
	
	IEnumerator WaitForCreateAccount(string id, int uuid)
	{
		Data_CreateAccount data = new Data_CreateAccount();
		data.id = id;
		data.uuid = uuid;
		
		WWWForm form = new WWWForm();
		form.AddField("index", "3");
		form.AddField("data", JsonUtility.ToJson(data));
		
		WWW url = new WWW(mServerAddress_game, form);
		yield return url;
		
		if (debug) Debug.Log("=================> receive Create Account");
		
		
		// Login completes only once the account exists. Deferred requests waiting in WaitForLogin
		// resume from here.
		mIsLogin = true;
		if (call_uuid != null)
		{
			call_uuid(Data.pData.GetUUID());
			call_uuid = null;
		}
		if (call_none != null)
		{
			call_none();
			call_none = null;
		}
		if (call_uuid_pid != null)
		{
			call_uuid_pid(Data.pData.GetUUID(), call_pid);
			call_pid = string.Empty;
			call_uuid_pid = null;
		}

		Get_Basic(url.text);
	}
	

	void Get_User_Data(int uuid)
	{
		if (debug) Debug.Log("=================> send Get User Data");

		StartCoroutine(WaitForGetUserData(uuid));
	}
	
	IEnumerator WaitForGetUserData(int uuid)
	{
		Data_uuid data = new Data_uuid();
		data.uuid = uuid;
		
		WWWForm form = new WWWForm();
		form.AddField("index", "10");
		form.AddField("data", JsonUtility.ToJson(data));
		
		WWW url = new WWW(mServerAddress_game, form);
		yield return url;
		
		if (debug) Debug.Log("=================> receive Get User Data");
		
		Get_GetUserData(url.text);
	}
	
	
	void Set_User_Data(int uuid)
	{
		if (debug) Debug.Log("=================> send Set User Data");
		
		StartCoroutine(WaitForSetUserData(uuid));
	}
	
	IEnumerator WaitForSetUserData(int uuid)
	{
		Data_UserData data = new Data_UserData();
		data.uuid = uuid;
		
		// Saves first so the PlayerData string read two lines below matches the current in-memory
		// state.
		Player_IO.Save();
		data.version = (int)Data.pData.GetDataVersion();
		data.user_data =  AESEncrypt256(PlayerPrefs.GetString("PlayerData"), key);
		
		WWWForm form = new WWWForm();
		form.AddField("index", "11");
		form.AddField("data", JsonUtility.ToJson(data));
		
		WWW url = new WWW(mServerAddress_game, form);
		yield return url;
		
		if (debug) Debug.Log("=================> Receive Set User Data");
		
		Get_Basic(url.text);
	}

	void Get_Shop_Data()
	{
		if (debug) Debug.Log("=================> send Get Shop Data");
		
		StartCoroutine(WaitForGetShopData());
	}
	
	IEnumerator WaitForGetShopData()
	{
		WWWForm form = new WWWForm();
		form.AddField("index", "12");
		// Shop data is not per user, so a fixed "1" goes in place of a JSON body.
		form.AddField("data", "1");
		
		WWW url = new WWW(mServerAddress_game, form);
		yield return url;
		
		if (debug) Debug.Log("=================> receive Get Shop Data");
		
		Get_GetShopData(url.text);
	}


	void Get_Special_Purchase_Data(int uuid)
	{
		if (debug) Debug.Log("=================> send Get Special Purchase Data");
		
		StartCoroutine(WaitForGetSpecialPurchaseData(uuid));
	}
	
	IEnumerator WaitForGetSpecialPurchaseData(int uuid)
	{
		Data_uuid data = new Data_uuid();
		data.uuid = uuid;
		
		WWWForm form = new WWWForm();
		form.AddField("index", "15");
		form.AddField("data", JsonUtility.ToJson(data));
		
		WWW url = new WWW(mServerAddress_game, form);
		yield return url;
		
		if (debug) Debug.Log("=================> receive Get Special Purchase Data");
		
		Get_GetSpecialPurchaseData(url.text);
	}

	
	void Set_Special_Purchase_Data(int uuid, string pid)
	{
		if (debug) Debug.Log("=================> send Set Special Purchase Data");
		
		StartCoroutine(WaitForSetSpecialPurchaseData(uuid, pid));
	}
	
	IEnumerator WaitForSetSpecialPurchaseData(int uuid, string pid)
	{
		Data_SpecialPurchaseData data = new Data_SpecialPurchaseData();
		data.uuid = uuid;
		data.pid = pid;

		WWWForm form = new WWWForm();
		form.AddField("index", "16");
		form.AddField("data", JsonUtility.ToJson(data));
		
		WWW url = new WWW(mServerAddress_game, form);
		yield return url;
		
		if (debug) Debug.Log("=================> receive Set Special Puarchase Data");
		
		Get_Basic(url.text);
	}





	#endregion


	// ============================================ //

	void Get_VersionCheck(string data)
	{
		JSONNode parsedData = JSON.Parse(data);

		// When the state is 1 or 2, only a log follows. Any other state compares the server's
		// "client" version with the local one.
		if (CheckErrorCode(parsedData))
		return;
		
		Global.pServerState.server_state = parsedData["server_state"].AsInt;
		if (parsedData["server_state"].AsInt == 1)
		{
			Debug.Log("Close Server!");
		}
		else if (parsedData["server_state"].AsInt == 2)
		{
			Debug.Log("Patch Server!");
		}
		else
		{
			// Client 버전이 다를 시 재다운 요청.
			Global.CheckClientVersion((string)parsedData["client"]);
		}

	}

	void Get_Login(string data)
	{
		JSONNode parsedData = JSON.Parse(data);
		
		if (CheckErrorCode(parsedData))
			return;
		
		// 게임 서버 주소 취득
		Global.pServerState.server_address = (string)parsedData["server_address"];
		// The game address comes from the login reply. Every later game-server request depends on
		// this assignment.
		mServerAddress_game = (string)parsedData["server_address"];

		// uuid 설정
		Data.pData.SetUUID(DecodeUUID(parsedData));
		Data.pData.SetID((string)parsedData["id"]);

		// 계정 정보가 없는(신규 계정) 경우 계정 말들고 게임 서버로
		if (parsedData["is_new"].AsBool)
		{
			// New accounts: the uuid from the reply is passed directly. Login counts as finished
			// only after the create-account reply.
			Create_Account(Data.pData.GetID(), DecodeUUID(parsedData));
		}
		// 계정 정보가 있는 경우 게임 서버 이동
		else
		{
			// Existing accounts: mIsLogin turns true before the game-login reply arrives, so
			// deferred requests can start alongside it.
			mIsLogin = true;
			
			Login_Game(Data.pData.GetUUID());
		}
	}

	void Get_CheckLogin(string data)
	{
		JSONNode parsedData = JSON.Parse(data);
	}

	void Get_IsAccount(string data)
	{
		JSONNode parsedData = JSON.Parse(data);

		// Result 3 means no account and is checked before CheckErrorCode. Other error codes leave
		// mIsAccount as it was.
		if (parsedData["result"].AsInt == 3)
		{
			mIsAccount = false;
		}
		else if (!CheckErrorCode(parsedData))
		{
			mIsAccount = true;
			mServerAddress_game = (string)parsedData["server_address"];
		}
	}

	void Get_ChangeLogin(string data)
	{
		JSONNode parsedData = JSON.Parse(data);
		
		if (CheckErrorCode(parsedData))
			return;

		// Result 5 means the Google account is already linked elsewhere. The local uuid and id
		// stay unchanged.
		if (parsedData["result"].AsInt == 5)
		{
			Debug.Log("ChangeLogin Failed : Exigst Google Account");
			return;
		}

		Data.pData.SetUUID(parsedData["uuid"].AsInt);
		Data.pData.SetID(Global.pTP_GPS.Get_GPGS_ID());

		Debug.Log("Change Login to (" + Data.pData.GetID() + ")");
		// Clearing mIsLogin lets LOGIN pass its guard. GET_SPECIAL_PURCHASE_DATA then waits for
		// that new login.
		mIsLogin = false;
		Global.pNetwork.LOGIN();
		Global.pNetwork.GET_SPECIAL_PURCHASE_DATA();

		PopupManager popm = GameObject.Find("PopupManager").GetComponent<PopupManager>();
		// The popup's coroutine runs on this component, so it stops if this object is disabled or
		// destroyed.
		StartCoroutine(popm.LoginApply());
	}

	void Get_GetUserData(string data)
	{
		JSONNode parsedData = JSON.Parse(data);

		// Result 6 is handled before CheckErrorCode, which would treat it as an error, and uploads
		// the local data. Otherwise the versions decide. For example, a server version of 5
		// against a local 3 replaces PlayerData with the decrypted server copy and reloads it. A
		// server version of 3 against a local 3 uploads the local data instead.
		if (parsedData["result"].AsInt == 6)
		{
			SET_USER_DATA();
		}
		else if (CheckErrorCode(parsedData))
			return;
		else if (parsedData["version"].AsInt > Data.pData.GetDataVersion())
		{
			// 버전 체크 후 로컬을 서비 데이터로 바꿈
			PlayerPrefs.SetString("PlayerData", Decrypt256((string)parsedData["user_data"], key));
			PlayerPrefs.Save();
			Player_IO.Load();
		}
		else
		{
			// 로컬이 서버보다 버전이 높은 경우. 로컬 데이터를 저장함.
			SET_USER_DATA();
		}
	}

	void Get_GetShopData(string data)
	{
		JSONNode parsedData = JSON.Parse(data);

		if (CheckErrorCode(parsedData))
			return;

		// Clearing first stops a repeat fetch from appending duplicates to the four lists.
		Data.ResetShopData();

		for (int i = 0 ; i < parsedData["shop_list"].Count; i++)
		{
			// item_type picks the list: 0 stamina, 1 solution, 2 gem, 3 special. Other values are
			// skipped. Types 0 and 1 get an empty pid, while 2 and 3 keep the server's pid.
			switch (parsedData["shop_list"][i]["item_type"].AsInt)
			{
			case 0:
				Data.staminaShop.Add(new ShopItem(
					(string)parsedData["shop_list"][i]["currency"],
					parsedData["shop_list"][i]["item_type"].AsInt,
					(string)parsedData["shop_list"][i]["item_name"],
					(string)parsedData["shop_list"][i]["item_img1"],
					(string)parsedData["shop_list"][i]["item_img2"],
					(string)parsedData["shop_list"][i]["item_img3"],
					(string)parsedData["shop_list"][i]["button_img"],
					parsedData["shop_list"][i]["is_sale"].AsBool,
					parsedData["shop_list"][i]["count1"].AsInt,
					parsedData["shop_list"][i]["count2"].AsInt,
					parsedData["shop_list"][i]["count3"].AsInt,
					parsedData["shop_list"][i]["price_normal"].AsInt,
					parsedData["shop_list"][i]["price_sale"].AsInt,
					parsedData["shop_list"][i]["discount"].AsFloat,
					parsedData["shop_list"][i]["sale_time"].AsFloat,
					parsedData["shop_list"][i]["special_cash"].AsBool,
					parsedData["shop_list"][i]["special_solution"].AsBool,
					parsedData["shop_list"][i]["special_stamina"].AsBool,
					parsedData["shop_list"][i]["special_ad"].AsBool,
					string.Empty
					));
				break;
			case 1:
				Data.solutionShop.Add(new ShopItem(
					(string)parsedData["shop_list"][i]["currency"],
					parsedData["shop_list"][i]["item_type"].AsInt,
					(string)parsedData["shop_list"][i]["item_name"],
					(string)parsedData["shop_list"][i]["item_img1"],
					(string)parsedData["shop_list"][i]["item_img2"],
					(string)parsedData["shop_list"][i]["item_img3"],
					(string)parsedData["shop_list"][i]["button_img"],
					parsedData["shop_list"][i]["is_sale"].AsBool,
					parsedData["shop_list"][i]["count1"].AsInt,
					parsedData["shop_list"][i]["count2"].AsInt,
					parsedData["shop_list"][i]["count3"].AsInt,
					parsedData["shop_list"][i]["price_normal"].AsInt,
					parsedData["shop_list"][i]["price_sale"].AsInt,
					parsedData["shop_list"][i]["discount"].AsFloat,
					parsedData["shop_list"][i]["sale_time"].AsFloat,
					parsedData["shop_list"][i]["special_cash"].AsBool,
					parsedData["shop_list"][i]["special_solution"].AsBool,
					parsedData["shop_list"][i]["special_stamina"].AsBool,
					parsedData["shop_list"][i]["special_ad"].AsBool,
					string.Empty
					));
				break;
			case 2:
				Data.gemShop.Add(new ShopItem(
					(string)parsedData["shop_list"][i]["currency"],
					parsedData["shop_list"][i]["item_type"].AsInt,
					(string)parsedData["shop_list"][i]["item_name"],
					(string)parsedData["shop_list"][i]["item_img1"],
					(string)parsedData["shop_list"][i]["item_img2"],
					(string)parsedData["shop_list"][i]["item_img3"],
					(string)parsedData["shop_list"][i]["button_img"],
					parsedData["shop_list"][i]["is_sale"].AsBool,
					parsedData["shop_list"][i]["count1"].AsInt,
					parsedData["shop_list"][i]["count2"].AsInt,
					parsedData["shop_list"][i]["count3"].AsInt,
					parsedData["shop_list"][i]["price_normal"].AsInt,
					parsedData["shop_list"][i]["price_sale"].AsInt,
					parsedData["shop_list"][i]["discount"].AsFloat,
					parsedData["shop_list"][i]["sale_time"].AsFloat,
					parsedData["shop_list"][i]["special_cash"].AsBool,
					parsedData["shop_list"][i]["special_solution"].AsBool,
					parsedData["shop_list"][i]["special_stamina"].AsBool,
					parsedData["shop_list"][i]["special_ad"].AsBool,
					(string)parsedData["shop_list"][i]["pid"]
					));
				break;
			case 3:
				Data.specialShop.Add(new ShopItem(
					(string)parsedData["shop_list"][i]["currency"],
					parsedData["shop_list"][i]["item_type"].AsInt,
					(string)parsedData["shop_list"][i]["item_name"],
					(string)parsedData["shop_list"][i]["item_img1"],
					(string)parsedData["shop_list"][i]["item_img2"],
					(string)parsedData["shop_list"][i]["item_img3"],
					(string)parsedData["shop_list"][i]["button_img"],
					parsedData["shop_list"][i]["is_sale"].AsBool,
					parsedData["shop_list"][i]["count1"].AsInt,
					parsedData["shop_list"][i]["count2"].AsInt,
					parsedData["shop_list"][i]["count3"].AsInt,
					parsedData["shop_list"][i]["price_normal"].AsInt,
					parsedData["shop_list"][i]["price_sale"].AsInt,
					parsedData["shop_list"][i]["discount"].AsFloat,
					parsedData["shop_list"][i]["sale_time"].AsFloat,
					parsedData["shop_list"][i]["special_cash"].AsBool,
					parsedData["shop_list"][i]["special_solution"].AsBool,
					parsedData["shop_list"][i]["special_stamina"].AsBool,
					parsedData["shop_list"][i]["special_ad"].AsBool,
					(string)parsedData["shop_list"][i]["pid"]
					));

				// 특가 리스트에 있는 아이템은 사지 않은 것 자동적으로 list에 추가

				Item item = new Item((string)parsedData["shop_list"][i]["pid"]);

				// Every special-shop pid is added to the player's special-item list, which is
				// later marked by Get_GetSpecialPurchaseData.
				Data.pData.SIAddItems(item);

				break;
			}
		}
	}

	void Get_GetSpecialPurchaseData(string data)
	{
		JSONNode parsedData = JSON.Parse(data);

		// The shop is always refetched, even when the reply is result 8 or an error.
		GET_SHOP_DATA();

		if (parsedData["result"].AsInt == 8)
		{
			return;
		}

		// Each pid in the reply's array is marked as purchased. An empty array marks nothing.
		for (int i = 0 ; i < parsedData["pid"].Count; i++)
		{
			Data.pData.SIPurchaseSpcItem((string)parsedData["pid"][i]);
		}
	}

	void Get_ChangePlayerData(string data)
	{
		JSONNode parsedData = JSON.Parse(data);

		// Result 9 passes on to the code below. Result 0 continues as well, while any other code
		// or a null reply returns.
		if (parsedData["result"].AsInt != 9 && CheckErrorCode(parsedData))
			return;

		Data.pData.SetID(Global.pTP_GPS.Get_GPGS_ID());
		Data.pData.SetUUID(parsedData["uuid"].AsInt);

		if (parsedData["result"].AsInt == 9)
		{
			// With result 9, the server sent stored user data. Global state resets before that
			// data is decrypted into PlayerPrefs and loaded.
			Global.DataReset();

			PlayerPrefs.SetString("PlayerData", Decrypt256((string)parsedData["user_data"], key));
			PlayerPrefs.Save();
			Player_IO.Load();
		}

		// The game resumes and logs in again under the new uuid, the same way as Get_ChangeLogin.
		Time.timeScale = 1f;
		mIsLogin = false;
		Global.pNetwork.LOGIN();
		Global.pNetwork.GET_SPECIAL_PURCHASE_DATA();

		PopupManager popm = GameObject.Find("PopupManager").GetComponent<PopupManager>();
		StartCoroutine(popm.LoginApply());
	}

	void Get_Basic(string data)
	{
		JSONNode parsedData = JSON.Parse(data);
		
		if (CheckErrorCode(parsedData))
			return;
	}
	#region 상태메세지 팝업(예정)

	/// <summary>
	/// Returns true for a null reply or any non-zero result. For example, a result of 0 returns
	/// false and lets the caller continue.
	/// </summary>
	bool CheckErrorCode(JSONNode data)
	{
		// 요청 실패 시 data 는 null
		if (data == null || data["result"].AsInt != 0)
		{
			if (debug) Debug.Log("Error Code : " + (string)data?["result"]);
			return true;
		}
		return false;
	}

	int DecodeUUID(JSONNode data)
	{
		// Reads the uuid as an int. A missing field gives SimpleJSON's AsInt default.
		return data["uuid"].AsInt;
	}
	#endregion

	#region AES
	
	/// <summary>
	/// Encrypts the UTF-8 bytes of Input with AES-256 in ECB mode with PKCS7 padding, then returns
	/// Base64. Decrypt256 undoes it with identical settings, so both must change together.
	/// </summary>
	string AESEncrypt256(string Input, string key)
	{
		RijndaelManaged aes = new RijndaelManaged ();
		aes.KeySize = 256;
		aes.BlockSize = 128;
		aes.Mode = CipherMode.ECB;
		aes.Padding = PaddingMode.PKCS7;
		aes.Key =  System.Text.Encoding.UTF8.GetBytes(key);
		// ECB mode does not use an IV. This value is only there to fill the field.
		aes.IV = new byte[16];
		
		ICryptoTransform crypt = aes.CreateEncryptor (aes.Key,aes.IV);
		
		byte[] encrypted = null;
		using (MemoryStream ms = new MemoryStream())
		{
			using (CryptoStream cs = new CryptoStream(ms,crypt,CryptoStreamMode.Write))
			{
				byte[] xXml = System.Text.Encoding.UTF8.GetBytes(Input);
				cs.Write (xXml, 0, xXml.Length);
			}
			// ToArray runs after the CryptoStream is disposed, because disposal writes the final
			// padded block. Reading earlier would drop it.
			encrypted = ms.ToArray ();
		}
		
		// For example, 20 input bytes pad to 32 bytes and become 44 Base64 characters.
		string result = Convert.ToBase64String (encrypted);
		
		return result;
	}
	
	string Decrypt256(string Input, string key)
	{
		RijndaelManaged aes = new RijndaelManaged();
		aes.KeySize = 256;
		aes.BlockSize = 128;
		aes.Mode = CipherMode.ECB;
		aes.Padding = PaddingMode.PKCS7;
		aes.Key = System.Text.Encoding.UTF8.GetBytes(key);
		aes.IV = new byte[16];
		
		ICryptoTransform decrypt = aes.CreateDecryptor();
		
		byte[] decrypted = null;
		using(MemoryStream ms = new MemoryStream())
		{
			using(CryptoStream cs = new CryptoStream(ms, decrypt, CryptoStreamMode.Write))
			{
				// Convert.FromBase64String throws FormatException on non-Base64 input. Bytes
				// encrypted under a different key generally fail the PKCS7 padding check when the
				// stream is disposed.
				byte[] xXml = Convert.FromBase64String(Input);
				cs.Write(xXml, 0, xXml.Length);
			}
			decrypted = ms.ToArray();
		}
		
		string result = System.Text.Encoding.UTF8.GetString(decrypted); 
		
		return result;
	}
	
	#endregion
	
	
	/// <summary>
	/// Callback shapes: no arguments, uuid only, or uuid plus pid. They match the pending fields
	/// call_none, call_uuid and call_uuid_pid.
	/// </summary>
	public delegate void Callback_None();
	public delegate void Callback_uuid(int id);
	public delegate void Callback_uuid_pid(int id, string pid);	
}
