/*
 * Connects the game to Firebase Cloud Messaging. Start checks Firebase dependencies
 * asynchronously; if they are available, InitializeFirebase hooks the message and token events and
 * subscribes to or unsubscribes from one topic, following the local notification setting.
 * toggleSubscription repeats that choice on demand. OnMessageReceived parses each data message's
 * additionalData JSON and, by its NotificationType, updates friends, likes, gifts or sale slots in
 * the player profile and UI. OnTokenReceived stores the registration token for analytics, and
 * OnDestroy removes the event handlers.
 */
namespace Firebase.Sample.Messaging
{
	using Firebase;
	using Firebase.Messaging;
	using SimpleJSON;
	using System;
	using System.Collections.Generic;
	using System.Threading.Tasks;
	using UnityEngine;

	/// <summary>
	/// Handles Firebase push messages for the game.
	/// </summary>
	public class FCMHandler : MonoBehaviour
	{
		/// <summary>
		/// Assigned in Awake. Instance returns null until some FCMHandler has awakened, and it
		/// returns the last one to do so.
		/// </summary>
		private static FCMHandler instance;
		private const int kMaxLogSize = 16382;

		// Set when the app is subscribed to the topic.
		protected bool isFirebaseInitialized = false;

		private Vector2 controlsScrollViewVector = Vector2.zero;

		private Vector2 scrollViewVector = Vector2.zero;

		private string logText = String.Empty;

		// Dependency status of Firebase.
		private DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;

		/// <summary>
		/// Every subscribe and unsubscribe call in this class uses this one topic name.
		/// </summary>
		private string topic = "TestTopic";

		private bool UIEnabled = true;

		public static FCMHandler Instance
		{
			get
			{
				return instance;
			}
		}
		void Awake()
		{
			instance = this;
		}


		/// <summary>
		/// Log a debug message for a Task.
		/// </summary>
		protected bool LogTaskCompletion(Task task, string operation)
		{
			bool complete = false;
			// IsCompleted is also true for canceled and faulted tasks, so those states are tested
			// first. Only a task that finished normally reaches the branch that returns true.
			if (task.IsCanceled)
			{
				Debug.Log(operation + " canceled.");
			}
			else if (task.IsFaulted)
			{
				Debug.Log(operation + " encounted an error.");
				// Flatten unwraps nested AggregateExceptions so each inner failure is logged on
				// its own line. Firebase failures are prefixed with their ErrorCode cast to the
				// Error enum.
				foreach (Exception exception in task.Exception.Flatten().InnerExceptions)
				{
					string errorCode = "";
					FirebaseException firebaseEx = exception as FirebaseException;
					if (firebaseEx != null)
					{
						errorCode = String.Format("Error.{0}: ",
								  ((Error)firebaseEx.ErrorCode).ToString());
					}
					Debug.Log(errorCode + exception.ToString());
				}
			}
			else if (task.IsCompleted)
			{
				Debug.Log(operation + " completed");
				complete = true;
			}
			return complete;
		}

		/// <summary>
		/// Checks the Firebase dependencies and initializes messaging.
		/// </summary>
		protected virtual void Start()
		{
			// The check runs asynchronously, so messaging is set up in the continuation rather
			// than in Start itself.
			Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
			{
				dependencyStatus = task.Result;
				if (dependencyStatus == DependencyStatus.Available)
				{

					try
					{
						// A UnityException from InitializeFirebase ends setup without logging;
						// other exceptions fault the continuation task.
						InitializeFirebase();

					}
					catch (UnityException)
					{

					}
				}
				else
				{
					Debug.LogError(
		  "Could not resolve all Firebase dependencies: " + dependencyStatus);
				}
			});
		}




		/// <summary>
		/// Toggles the subscription.
		/// </summary>
		public void toggleSubscription()
		{
			// Takes the same branch as InitializeFirebase but registers no event handlers.
			// Messages reach this object only if InitializeFirebase has already run.
			if (Singleton<LocalNotificationManager>.Instance.Notification)
			{
				Firebase.Messaging.FirebaseMessaging.SubscribeAsync(topic).ContinueWith(task =>
				{
					LogTaskCompletion(task, "SubscribeAsync");
				});
				Debug.Log("Firebase Messaging Initialized");
				Firebase.Messaging.FirebaseMessaging.RequestPermissionAsync().ContinueWith(task =>
				{
					LogTaskCompletion(task, "RequestPermissionAsync");
				});
				// The flag is set as soon as the requests are sent, before either asynchronous
				// call completes.
				isFirebaseInitialized = true;
			}
			else
			{
				Firebase.Messaging.FirebaseMessaging.UnsubscribeAsync(topic).ContinueWith(task =>
				{
					LogTaskCompletion(task, "Unsubscribe");
				});
				isFirebaseInitialized = false;
			}

		}



		/// <summary>
		/// Initialize Firebase messaging.
		/// </summary>
		void InitializeFirebase()
		{
			// These are static events. OnDestroy removes the same two handlers, so the
			// subscriptions are paired.
			Firebase.Messaging.FirebaseMessaging.MessageReceived += OnMessageReceived;
			Firebase.Messaging.FirebaseMessaging.TokenReceived += OnTokenReceived;

			if (Singleton<LocalNotificationManager>.Instance.Notification)
			{
				Firebase.Messaging.FirebaseMessaging.SubscribeAsync(topic).ContinueWith(task =>
				{
					LogTaskCompletion(task, "SubscribeAsync");
				});
				Debug.Log("Firebase Messaging Initialized");
				Firebase.Messaging.FirebaseMessaging.RequestPermissionAsync().ContinueWith(task =>
				{
					LogTaskCompletion(task, "RequestPermissionAsync");
				});
				isFirebaseInitialized = true;
			}
			else
			{
				Firebase.Messaging.FirebaseMessaging.UnsubscribeAsync(topic).ContinueWith(task =>
				{
					LogTaskCompletion(task, "Unsubscribe");
				});
				isFirebaseInitialized = false;
			}
		}

		/// <summary>
		/// Handles a received push message.
		/// </summary>
		public virtual void OnMessageReceived(object sender, MessageReceivedEventArgs e)
		{
			Firebase.Messaging.FirebaseNotification notification = e.Message.Notification;
			// Only data messages carry the game payload. A message without data skips straight to
			// disposing its notification.
			if (e.Message.Data.Count > 0)
			{
				string additionData;
				// If the additionalData key is absent, TryGetValue leaves additionData null.
				e.Message.Data.TryGetValue(PlayBlazerConstants.ATTRIBUTE_additionalData, out additionData);
				Debug.Log("data: Text " + additionData);
				JSONNode node = JSON.Parse(additionData);
				Debug.Log("data:" + node?.ToString());
				if (node != null)
				{
					// The type arrives as an integer and is cast. A value matching no branch below
					// does nothing except fall through to the logging loop.
					NOTIFICATION_TYPE notifiationType = (NOTIFICATION_TYPE)node["NotificationType"].AsInt;
					string senderId = string.Empty;
					string sender_For = string.Empty;
					if (notifiationType == NOTIFICATION_TYPE.NOTIFICATION_FRIEND_REQUEST_ACCEPTED)
					{
						// This branch and the friend-request and gift branches do nothing while
						// the StoryBoard scene is loaded.
						if (!Util.getCurrentSceneName().Equals(SupermallConstants.StoryBoard_SCENE_NAME))
						{
							senderId = node[PlayBlazerConstants.ATTRIBUTE_USER_ID];
							sender_For = node[PlayBlazerConstants.ATTRIBUTE_Sent_For];
							// Payloads addressed to another user ID are ignored. A matching one
							// adds the sender to the approved friends.
							if (sender_For.Equals(PlayerProfile.getInstance().UserID))
							{
								FriendsProfile frd = new FriendsProfile();
								frd.setSaleSlots(node["Wallet"]);
								frd.UserName = node[PlayBlazerConstants.ATTRIBUTE_USER_NAME];
								frd.UserID = senderId;
								frd.XP_Lvl = node[PlayBlazerConstants.ATTRIBUTE_XP_LVL];
								frd.AvtarId = (AVTAR_ID)node["AvtarId"].AsInt;
								// GameAvatar is set only when the payload carries that attribute;
								// otherwise the FriendsProfile default stands.
								if (node[PlayBlazerConstants.ATTRIBUTE_GAME_AVTAR] != null)
								{
									frd.GameAvatar = (Game_Avatar)node[PlayBlazerConstants.ATTRIBUTE_GAME_AVTAR].AsInt;
								}
								PlayerProfile.addApporvedFriend(frd);
							}
						}
					}
					else if (notifiationType == NOTIFICATION_TYPE.NOTIFICATION_FRIEND_REQUEST)
					{
						if (!Util.getCurrentSceneName().Equals(SupermallConstants.StoryBoard_SCENE_NAME))
						{
							senderId = node[PlayBlazerConstants.ATTRIBUTE_USER_ID];
							sender_For = node[PlayBlazerConstants.ATTRIBUTE_Sent_For];
							if (sender_For.Equals(PlayerProfile.getInstance().UserID))
							{

								FriendsProfile frd = new FriendsProfile();
								frd.setSaleSlots(node["Wallet"]);
								frd.UserName = node[PlayBlazerConstants.ATTRIBUTE_USER_NAME];
								frd.UserID = senderId;
								frd.XP_Lvl = node[PlayBlazerConstants.ATTRIBUTE_XP_LVL];
								frd.AvtarId = (AVTAR_ID)node["AvtarId"].AsInt;
								if (node[PlayBlazerConstants.ATTRIBUTE_GAME_AVTAR] != null)
								{
									frd.GameAvatar = (Game_Avatar)node[PlayBlazerConstants.ATTRIBUTE_GAME_AVTAR].AsInt;
								}
								// An incoming request shows an in-game notice and joins the
								// unapproved list. On the map scene, disableSocialUiCount is also
								// called with -1.
								Singleton<InGamePushNotifierHandler>.Instance.addNotification(frd.UserName, frd.PicUrl,
									SupermallConstants.Friend_request_Recieved, type: 1, userId: frd.UserID, avatarId: frd.AvtarId, _game_Avatar: frd.GameAvatar,
									notifiationtType: NOTIFICATION_TYPE.NOTIFICATION_FRIEND_REQUEST);
								PlayerProfile.addunApprovedFriend(frd);
								if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
								{
									MapEngine.Instance.disableSocialUiCount(-1);
								}
							}
						}
					}
					else if (notifiationType == NOTIFICATION_TYPE.NOTIFICATION_GIFT_RECIVED)
					{
						if (!Util.getCurrentSceneName().Equals(SupermallConstants.StoryBoard_SCENE_NAME))
						{
							string reciever = node[PlayBlazerConstants.ATTRIBUTE_Sent_For];
							if (reciever.Equals(PlayerProfile.getInstance().UserID))
							{
								// A gift only queues the RECEIVE_GIFT_API request; no gift details
								// are read from the payload here.
								Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.RECEIVE_GIFT_API);
							}
						}
					}
					else if (notifiationType == NOTIFICATION_TYPE.NOTIFICATION_LIKE)
					{
						senderId = node[PlayBlazerConstants.ATTRIBUTE_USER_ID];
						sender_For = node[PlayBlazerConstants.ATTRIBUTE_Sent_For];
						// A like addressed to another user only bumps the selected friend's count,
						// and only when that friend is the recipient. A like for the local player
						// raises the player's own count and shows a notice unless StoryBoard is
						// loaded.
						if (!sender_For.Equals(PlayerProfile.getInstance().UserID))
						{
							if (PlayerProfile.SelectedFriend != null)
							{
								if (PlayerProfile.SelectedFriend.UserID.Equals(sender_For))
								{
									PlayerProfile.SelectedFriend.LikesCount++;
								}
							}
						}
						else
						{
							if (!Util.getCurrentSceneName().Equals(SupermallConstants.StoryBoard_SCENE_NAME))
							{
								PlayerProfile.LikesCount++;
								Singleton<InGamePushNotifierHandler>.Instance.addNotification(string.Empty,
									string.Empty, Util.AppendString(" ", SupermallConstants.Like, " ", SupermallConstants.RecievedText),
									type: 1, userId: senderId, notifiationtType: NOTIFICATION_TYPE.NOTIFICATION_LIKE);
							}
						}
					}
					else if (notifiationType == NOTIFICATION_TYPE.NOTIFICATION_SALE_PRICE_UPDATE)
					{
						senderId = node[PlayBlazerConstants.ATTRIBUTE_USER_ID];
						sender_For = node[PlayBlazerConstants.ATTRIBUTE_Sent_For];
						// For another user's sale, both the selected friend (if it is the
						// recipient) and the friends-list entry for sender_For receive the new
						// slot. The shop view is refreshed only while it is visible.
						if (!sender_For.Equals(PlayerProfile.getInstance().UserID))
						{
							if (PlayerProfile.SelectedFriend != null)
							{
								if (PlayerProfile.SelectedFriend.UserID.Equals(sender_For))
								{
									FriendsProfile user = PlayerProfile.SelectedFriend;
									if (user != null)
									{
										user.setSaleSlot(node["sale_slots"].AsObject);
										if (Singleton<FriendsUIhandler>.Instance.shopUI.gameObject.activeSelf)
										{
											Singleton<FriendsUIhandler>.Instance.shopUI.updateUi();
										}
									}
								}
							}
							FriendsProfile friend = PlayerProfile.getFriendForUserID(sender_For);
							if (friend != null)
							{
								friend.setSaleSlot(node["sale_slots"].AsObject);
								if (Singleton<FriendsUIhandler>.Instance.shopUI.gameObject.activeSelf)
								{
									Singleton<FriendsUIhandler>.Instance.shopUI.updateUi();
								}
							}

						}
						else
						{
							if (!Util.getCurrentSceneName().Equals(SupermallConstants.StoryBoard_SCENE_NAME))
							{
								// The player's own slot is updated outside StoryBoard, but the
								// roadside shop refresh below depends only on the current page.
								PlayerProfile.getInstance().setSaleSlot(node["sale_slots"].AsObject);
							}
							if (UIManager.CurrentPage == UI_PAGES_ID.RoadsideShopUI)
							{
								Singleton<RoadsideShopUi>.Instance.updateUi();
							}
						}
					}
					else if (notifiationType == NOTIFICATION_TYPE.NOTIFICATION_SALE_UPDATED)
					{
						senderId = node[PlayBlazerConstants.ATTRIBUTE_USER_ID];
						// The update is the sender's own sale: it is applied to the selected friend
						// only when that friend sent it, and never when the player did.
						if (!senderId.Equals(PlayerProfile.getInstance().UserID))
						{
							FriendsProfile user = PlayerProfile.SelectedFriend;
							if (user != null && senderId.Equals(user.UserID))
							{
								// This branch passes the whole sale_slots node to setSaleSlots,
								// whereas the price-update branch passes it AsObject to
								// setSaleSlot. The shop refresh also requires the friends scene.
								user.setSaleSlots(node["sale_slots"]);
								if (Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
								{
									if (Singleton<FriendsUIhandler>.Instance.shopUI.gameObject.activeSelf)
									{
										Singleton<FriendsUIhandler>.Instance.shopUI.updateUi();
									}
								}
							}
						}
					}

				}
				// Every data pair is logged, whether or not the payload parsed.
				foreach (KeyValuePair<string, string> iter in e.Message.Data)
				{
					Debug.Log("  " + iter.Key + ": " + iter.Value);
				}
			}
			if (e != null && e.Message != null && e.Message.Notification != null)
			{
				// Disposes the message's notification once handling ends, whether or not the
				// message carried data.
				e.Message.Notification.Dispose();
			}
		}

		public virtual void OnTokenReceived(object sender, TokenReceivedEventArgs token)
		{
			Debug.Log("Received Registration Token");
			// Overwritten on every token refresh, so CustomAnalytics always holds the latest token
			// received.
			CustomAnalytics.android_notificaion_id = token.Token;
		}

		public void ToggleTokenOnInit()
		{
			// Each call inverts the current setting, so two calls restore it.
			bool newValue =
				!Firebase.Messaging.FirebaseMessaging.TokenRegistrationOnInitEnabled;

			Firebase.Messaging.FirebaseMessaging.TokenRegistrationOnInitEnabled =
				newValue;
		}
		public void OnDestroy()
		{
			// Detaches from the static events so this destroyed component stops receiving
			// callbacks.
			Firebase.Messaging.FirebaseMessaging.MessageReceived -= OnMessageReceived;
			Firebase.Messaging.FirebaseMessaging.TokenReceived -= OnTokenReceived;
		}

	}
}
