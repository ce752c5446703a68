/*
 * Registers this device with Amazon SNS push notifications and manages per-player topics and their
 * subscriptions, all through the SDK's callback-style async calls. Credentials come lazily from a
 * Cognito identity pool, and the SNS client is built from them on first use. Creating a platform
 * endpoint stores its ARN in _endpointArn and reports it to the game server, and later topic work
 * subscribes that endpoint. Topics are named playerId_topicType, and the ARNs of opened topics and
 * of known subscriptions are cached in two lists so repeated opens and closes are skipped.
 * Failures are only logged or ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.Runtime;
using Amazon.SimpleNotificationService;
using Amazon.SimpleNotificationService.Model;

public class AmazonSNSProxy
{
	// Constants
	public const string IDENTITY_POOL_ID = "YOUR_IDENTITY_POOL_ID";

	public const string ANDROID_PLATFORM_APPLICATION_ARN = "YOUR_ANDROID_PLATFORM_APPLICATION_ARN";

	public const string IOS_PLATFORM_APPLICATION_ARN = "YOUR_IOS_SANDBOX_PLATFORM_APPLICATION_ARN";
	public const string IOS_PLATFORM_APPLICATION_ARN_RELEASE = "YOUR_IOS_PLATFORM_APPLICATION_ARN";

	public const string GOOGLE_CONSOLE_PROJECT_ID = "YOUR_GOOGLE_CONSOLE_PROJECT_ID";

	/// <summary>
	/// ARN of this device's SNS platform endpoint; null until a create-endpoint call succeeds, and
	/// replaced by each later success.
	/// </summary>
	string _endpointArn;

	// Topic ARNs
	List<string> topicarns = new List<string>();

	/// <summary>
	/// Subscription ARNs gathered from listing a topic's subscribers or from a successful
	/// subscribe; duplicates are skipped on add, and entries are removed only by a successful
	/// unsubscribe.
	/// </summary>
	List<string> subscribearns = new List<string>();
	#region Private members
	
	/// <summary>
	/// Created lazily by Instance; the public constructor still allows other instances, each with
	/// its own endpoint and caches.
	/// </summary>
	private static AmazonSNSProxy _instance = null;

	/// <summary>
	/// Region names are turned into RegionEndpoint values each time the properties below are read,
	/// so changing these strings only affects credentials and clients not yet created.
	/// </summary>
	public static string CognitoIdentityRegion = RegionEndpoint.USEast1.SystemName;
	public static string SNSRegion = RegionEndpoint.USWest1.SystemName;
	
	private AWSCredentials _credentials;
	/// <summary>
	/// The only topic types OpenTopicAsync and closeTopicAsync accept, matched by exact,
	/// case-sensitive comparison.
	/// </summary>
	public static string[] TOPIC_TYPE = {"WORLDMAP", "ALLIANCE", "ALLIANCE_WAR", "RESOURCE", "SOCIAL", "EVENT"};
	#endregion
	
	#region Public members
	public AmazonSNSProxy()
	{

	}
	
	public static AmazonSNSProxy Instance
	{
		get {
			if(_instance == null) 
			{
				_instance = new AmazonSNSProxy();
			}
			return _instance;
		}
	}

	public RegionEndpoint _CognitoIdentityRegion
	{
		get { return RegionEndpoint.GetBySystemName(CognitoIdentityRegion); }
	}
	public RegionEndpoint _SNSRegion
	{
		get { return RegionEndpoint.GetBySystemName(SNSRegion); }
	}

	private AWSCredentials Credentials {
		get {
			// Built once and cached, so the Cognito identity pool and region are fixed after the
			// first read.
			if (_credentials == null)
				_credentials = new CognitoAWSCredentials(IDENTITY_POOL_ID, _CognitoIdentityRegion);
			return _credentials;
		}
	}
	private IAmazonSimpleNotificationService _snsClient;
	private IAmazonSimpleNotificationService SnsClient {
		get {
			if (_snsClient == null)
				_snsClient = new AmazonSimpleNotificationServiceClient(Credentials, _SNSRegion);
			return _snsClient;
		}
	}

	#region Aws SimpleNotificationService API Wrapper

	/// <summary>
	/// Does nothing until an endpoint ARN exists; on success only a log line is written and
	/// _endpointArn keeps its value.
	/// </summary>
	public void UnregisterDevice() {
		if (!String.IsNullOrEmpty(_endpointArn)) {
			// Delete the endpoint for future notifications.
			SnsClient.DeleteEndpointAsync (new DeleteEndpointRequest () 
         {
				EndpointArn = _endpointArn
			}, 
				(AmazonServiceResult<DeleteEndpointRequest, DeleteEndpointResponse> resultObject) => {
				if (resultObject.Exception == null) { 
					Debug.Log("$$$---Deleted the endpoint. You will not get any new notifications");
				} 
			});
		}
	}

	/// <summary>
	/// iOS registration: the sandbox or release platform application is picked from
	/// GKVersion.IsDev. On success the endpoint ARN is stored and sent to the game server through
	/// NetProxy.OnSNSSettings, and once that call completes a solo alliance event timer
	/// notification is scheduled; failures are not logged.
	/// </summary>
	public void CreatePlatformEndpointAsync(string deviceToken) 
	{
		string ResultText = string.Format("$$$---Your device token is = {0}", deviceToken);
		SnsClient.CreatePlatformEndpointAsync (new CreatePlatformEndpointRequest () {
			Token = deviceToken,
			PlatformApplicationArn = GKVersion.IsDev ? IOS_PLATFORM_APPLICATION_ARN : IOS_PLATFORM_APPLICATION_ARN_RELEASE
		}, (AmazonServiceResult<CreatePlatformEndpointRequest, CreatePlatformEndpointResponse> resultObject) => {
    
			if (resultObject.Exception == null) 
			{
				var createResponse = resultObject.Response;
				_endpointArn = createResponse.EndpointArn;

				NetProxy.Instance.OnSNSSettings(_endpointArn, -1, -1, -1, -1, -1, -1, 

				                                delegate() {

					PushNotificationProxy.Instance.AddSoloAllianceEventTimerNotification();
				});

				ResultText += string.Format("\n Subscribed to Platform endpoint arn = {0}", createResponse.EndpointArn);
				Debug.Log (ResultText);
			} 
		});
	}

	/// <summary>
	/// Android counterpart: the same flow with the Android platform application and a
	/// caller-supplied log prefix, and the exception is logged on failure.
	/// </summary>
	public void CreatePlatformEndpointAsync(string regId, string ResultText) 
	{
		SnsClient.CreatePlatformEndpointAsync (new CreatePlatformEndpointRequest () {
			Token = regId,
			PlatformApplicationArn = ANDROID_PLATFORM_APPLICATION_ARN
		}, (AmazonServiceResult<CreatePlatformEndpointRequest, CreatePlatformEndpointResponse> resultObject) => {
    
			if (resultObject.Exception == null) 
			{
				var createResponse = resultObject.Response;
				_endpointArn = createResponse.EndpointArn;

				NetProxy.Instance.OnSNSSettings(_endpointArn, -1, -1, -1, -1, -1, -1, 
				                                delegate() {
					PushNotificationProxy.Instance.AddSoloAllianceEventTimerNotification();
				});

				ResultText += string.Format ("Platform endpoint arn is = {0}", createResponse.EndpointArn);
				Debug.Log (ResultText);
			} 
			else {
				Debug.Log(resultObject.Exception.ToString());
			}
		});
	}

	#endregion
	/// <summary>
	/// Opens a topic only if the type is known and no cached topic ARN already ends with it; the
	/// cache is filled only inside the create callback, so a second call made before that callback
	/// runs is not stopped here.
	/// </summary>
	public void OpenTopicAsync( string topicType, string deviceToken)
	{
		if( isTopicType(topicType) == false)
			return;

		if( isTopicarn(topicType) == true) {
			Debug.Log("$$$---Topic: " + topicType + " already been opened.");
			return;
		}

		createTopicAsync(topicType, deviceToken);
	}

	/// <summary>
	/// Deletes the first cached topic whose ARN ends with the type; the ARN leaves the cache only
	/// when deletion succeeds, and subscribearns is left as it is.
	/// </summary>
	public void closeTopicAsync( string topicType )
	{
		if( isTopicType(topicType) == false)
			return;


		if( isTopicarn(topicType) == false) {
			Debug.Log("$$$---Topic: " + topicType + " already been closed.");
			return;
		}
	
		foreach( string topcArn in topicarns) {
			// A topic ARN ends with the topic name, which createTopicAsync builds as
			// playerId_topicType, so a suffix match finds it.
			if ( topcArn.EndsWith(topicType)) {
				deleteTopicAsync( topcArn);
				break;
			}
		}
	}


	#region Create, delete Topic and subscribe, unsubscribe
	/// <summary>
	/// SNS CreateTopic returns the existing ARN when the name is already in use, so this both
	/// creates and finds the topic. For an ARN new to the cache, the topic's subscriptions are
	/// listed: existing subscription ARNs are merged into subscribearns, and if the listing fails
	/// or is empty the device is subscribed. An ARN already cached skips both steps.
	/// </summary>
	public void createTopicAsync(string topicType, string deviceToken)
	{
		if( !String.IsNullOrEmpty(topicType) )
		{
			// For example, player 42 with type ALLIANCE gives the topic name 42_ALLIANCE.
			SnsClient.CreateTopicAsync( PlayerProxy.Instance.playerId + "_" + topicType, (AmazonServiceResult<CreateTopicRequest, CreateTopicResponse> resultObject) => 
			{
				
				if( resultObject.Exception == null) 
				{
					var response = resultObject.Response;

					if( !topicarns.Contains(response.TopicArn)) {
						topicarns.Add(response.TopicArn);

						SnsClient.ListSubscriptionsByTopicAsync(response.TopicArn, delegate (AmazonServiceResult<ListSubscriptionsByTopicRequest, ListSubscriptionsByTopicResponse> resultObject3)
						{
							bool bSubscribeExist = false;
							if (resultObject3.Exception == null)
							{
								List<Subscription> subs = resultObject3.Response.Subscriptions;
								bSubscribeExist = subs != null && subs.Count > 0;

								if ( bSubscribeExist) {
									foreach( Subscription s in subs) {
										if( !subscribearns.Contains(s.SubscriptionArn)) {
											subscribearns.Add(s.SubscriptionArn);
										}
									}
								}
							}

							// A failed listing leaves bSubscribeExist false, so an error also
							// leads to a subscribe attempt.
							if( !bSubscribeExist)
								subscribeAsyncWithDeviceToken(response.TopicArn, deviceToken);
						});


					}

					Debug.Log("$$$---Create Topic: " + response.TopicArn);
				} 
				else 
				{
					Debug.Log("$$$---Create Topic: " + resultObject.Exception.ToString());
				}
			});
		}
	}

	/// <summary>
	/// The ARN is removed from topicarns only after SNS confirms the deletion; null or empty ARNs
	/// send nothing.
	/// </summary>
	void deleteTopicAsync( string topicArn)
	{
		if( !String.IsNullOrEmpty(topicArn) )
		{
			SnsClient.DeleteTopicAsync (topicArn, (AmazonServiceResult<DeleteTopicRequest, DeleteTopicResponse> resultObject) => 
			{
				if (resultObject.Exception == null) 
				{
					topicarns.Remove(topicArn);
					Debug.Log("$$$---Deleted Topic: " + topicArn);
				}
			});
		}
	}

	/// <summary>
	/// Subscribes with the stored endpoint when one exists, then always creates an iOS platform
	/// endpoint for deviceToken and subscribes again with the returned ARN, which also replaces
	/// _endpointArn.
	/// </summary>
	public void subscribeAsyncWithDeviceToken(string TopicArn, string deviceToken)
	{
		if( _endpointArn != null)
			subscribeAsync(TopicArn, _endpointArn);
		SnsClient.CreatePlatformEndpointAsync (new CreatePlatformEndpointRequest () {
			Token = deviceToken,
			PlatformApplicationArn = GKVersion.IsDev ? IOS_PLATFORM_APPLICATION_ARN : IOS_PLATFORM_APPLICATION_ARN_RELEASE
		}, (AmazonServiceResult<CreatePlatformEndpointRequest, CreatePlatformEndpointResponse> resultObject2) => {
			
			if (resultObject2.Exception == null) {
				var createResponse = resultObject2.Response;
				_endpointArn = createResponse.EndpointArn;

				subscribeAsync(TopicArn, _endpointArn);

			} 
		});
	}

	/// <summary>
	/// The SNS "application" protocol delivers to a platform endpoint; the returned subscription
	/// ARN is cached once.
	/// </summary>
	void subscribeAsync( string TopicArn, string EndpointArn)
	{
		// Subscribe to the topic.
		SnsClient.SubscribeAsync (new SubscribeRequest {
			TopicArn = TopicArn,
			Protocol = "application",
			Endpoint = EndpointArn
		}, (AmazonServiceResult<SubscribeRequest, SubscribeResponse> resultObject) => {
			if (resultObject.Exception == null) {
				var createResponse = resultObject.Response;
				
				if( !subscribearns.Contains(createResponse.SubscriptionArn)) {
					subscribearns.Add(createResponse.SubscriptionArn);
				}
				
				Debug.Log("$$$---Subscribe: " + createResponse.SubscriptionArn);
			} 
			else {
				Debug.Log("$$$---Subscribe: " + resultObject.Exception.ToString());
			}
		});
	}

	/// <summary>
	/// The ARN leaves the cache only on success; the logged value is the response metadata.
	/// </summary>
	void unsubscribeAsync( string subscriptionArn)
	{
		SnsClient.UnsubscribeAsync( subscriptionArn, (AmazonServiceResult<UnsubscribeRequest, UnsubscribeResponse> resultObject) => 
        {
			
			if (resultObject.Exception == null) 
			{
				subscribearns.Remove(subscriptionArn);
				
				UnsubscribeResponse response = resultObject.Response;
				Debug.Log("$$$---Unsubscribe: " + response.ResponseMetadata);

			} 
			else {
				Debug.Log("$$$---Unsubscribe: " + resultObject.Exception.ToString());
			}
		});
	}
	#endregion
	/// <summary>
	/// Linear exact match against TOPIC_TYPE; an unknown type is logged and rejected.
	/// </summary>
	bool isTopicType( string topicType) 
	{
		bool isTopic = false;
		foreach (string type in TOPIC_TYPE) {
						if (type == topicType) { isTopic = true; break; }		
				}

		if( isTopic == false)
			Debug.Log("$$$---Don't find topic type: " + topicType);

		return isTopic;
	}

	/// <summary>
	/// True when any cached topic ARN ends with the type, meaning this instance has created or
	/// found that topic.
	/// </summary>
	bool isTopicarn( string topicType)
	{
		bool isTopicarn = false;
		foreach( string topcArn in topicarns) {
			if ( topcArn.EndsWith(topicType)) {
				isTopicarn = true; break;
			}
		}

		return isTopicarn;
	}
	#endregion
}
