// Stand-in for the AWS SDK for Unity's SNS client: with no network or credentials every call fails through its callback.
using System;
using System.Collections.Generic;
using Amazon.Runtime;
using Amazon.SimpleNotificationService.Model;

namespace Amazon.SimpleNotificationService
{
	public interface IAmazonSimpleNotificationService
	{
		void CreatePlatformEndpointAsync(CreatePlatformEndpointRequest request, AmazonServiceCallback<CreatePlatformEndpointRequest, CreatePlatformEndpointResponse> callback);
		void CreateTopicAsync(string name, AmazonServiceCallback<CreateTopicRequest, CreateTopicResponse> callback);
		void DeleteEndpointAsync(DeleteEndpointRequest request, AmazonServiceCallback<DeleteEndpointRequest, DeleteEndpointResponse> callback);
		void DeleteTopicAsync(string topicArn, AmazonServiceCallback<DeleteTopicRequest, DeleteTopicResponse> callback);
		void ListSubscriptionsByTopicAsync(string topicArn, AmazonServiceCallback<ListSubscriptionsByTopicRequest, ListSubscriptionsByTopicResponse> callback);
		void SubscribeAsync(SubscribeRequest request, AmazonServiceCallback<SubscribeRequest, SubscribeResponse> callback);
		void UnsubscribeAsync(string subscriptionArn, AmazonServiceCallback<UnsubscribeRequest, UnsubscribeResponse> callback);
	}

	public class AmazonSimpleNotificationServiceClient : IAmazonSimpleNotificationService
	{
		readonly RegionEndpoint region;

		/// <summary>
		/// Credentials are ignored and the region is kept only for the error text; the SDK signs
		/// its requests with the credentials.
		/// </summary>
		public AmazonSimpleNotificationServiceClient(AWSCredentials credentials, RegionEndpoint region) { this.region = region; }

		void Fail<TReq, TResp>(TReq request, AmazonServiceCallback<TReq, TResp> callback)
			where TReq : AmazonWebServiceRequest where TResp : AmazonWebServiceResponse
		{
			var error = new AmazonServiceException("Unable to reach sns." + (region != null ? region.SystemName : "?") + ": no network access and no AWS credentials");
			// The callback runs at once on the calling thread with a null response, before the
			// call returns; the SDK sends the request and calls back later, when it completes.
			if (callback != null) callback(new AmazonServiceResult<TReq, TResp>(request, null, error));
		}

		public void CreatePlatformEndpointAsync(CreatePlatformEndpointRequest request, AmazonServiceCallback<CreatePlatformEndpointRequest, CreatePlatformEndpointResponse> callback) { Fail(request, callback); }
		public void CreateTopicAsync(string name, AmazonServiceCallback<CreateTopicRequest, CreateTopicResponse> callback) { Fail(new CreateTopicRequest { Name = name }, callback); }
		public void DeleteEndpointAsync(DeleteEndpointRequest request, AmazonServiceCallback<DeleteEndpointRequest, DeleteEndpointResponse> callback) { Fail(request, callback); }
		public void DeleteTopicAsync(string topicArn, AmazonServiceCallback<DeleteTopicRequest, DeleteTopicResponse> callback) { Fail(new DeleteTopicRequest { TopicArn = topicArn }, callback); }
		public void ListSubscriptionsByTopicAsync(string topicArn, AmazonServiceCallback<ListSubscriptionsByTopicRequest, ListSubscriptionsByTopicResponse> callback) { Fail(new ListSubscriptionsByTopicRequest { TopicArn = topicArn }, callback); }
		public void SubscribeAsync(SubscribeRequest request, AmazonServiceCallback<SubscribeRequest, SubscribeResponse> callback) { Fail(request, callback); }
		public void UnsubscribeAsync(string subscriptionArn, AmazonServiceCallback<UnsubscribeRequest, UnsubscribeResponse> callback) { Fail(new UnsubscribeRequest { SubscriptionArn = subscriptionArn }, callback); }
	}
}

namespace Amazon.SimpleNotificationService.Model
{
	public class CreatePlatformEndpointRequest : AmazonWebServiceRequest
	{
		public string PlatformApplicationArn { get; set; }
		public string Token { get; set; }
	}
	public class CreatePlatformEndpointResponse : AmazonWebServiceResponse { public string EndpointArn { get; set; } }

	public class CreateTopicRequest : AmazonWebServiceRequest { public string Name { get; set; } }
	public class CreateTopicResponse : AmazonWebServiceResponse { public string TopicArn { get; set; } }

	public class DeleteEndpointRequest : AmazonWebServiceRequest { public string EndpointArn { get; set; } }
	public class DeleteEndpointResponse : AmazonWebServiceResponse { }

	public class DeleteTopicRequest : AmazonWebServiceRequest { public string TopicArn { get; set; } }
	public class DeleteTopicResponse : AmazonWebServiceResponse { }

	public class ListSubscriptionsByTopicRequest : AmazonWebServiceRequest { public string TopicArn { get; set; } }
	public class ListSubscriptionsByTopicResponse : AmazonWebServiceResponse { public List<Subscription> Subscriptions { get; set; } }

	public class Subscription
	{
		public string SubscriptionArn { get; set; }
		public string TopicArn { get; set; }
		public string Protocol { get; set; }
		public string Endpoint { get; set; }
	}

	public class SubscribeRequest : AmazonWebServiceRequest
	{
		public string TopicArn { get; set; }
		public string Protocol { get; set; }
		public string Endpoint { get; set; }
	}
	public class SubscribeResponse : AmazonWebServiceResponse { public string SubscriptionArn { get; set; } }

	public class UnsubscribeRequest : AmazonWebServiceRequest { public string SubscriptionArn { get; set; } }
	public class UnsubscribeResponse : AmazonWebServiceResponse { }
}
