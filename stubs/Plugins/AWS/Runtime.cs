// Stand-in for the AWS SDK for Unity core (Amazon, Amazon.Runtime, Amazon.CognitoIdentity): no network, no credentials.
using System;
using System.Linq;
using UnityEngine;

namespace Amazon
{
	public class RegionEndpoint
	{
		public static readonly RegionEndpoint USEast1 = new RegionEndpoint("us-east-1");
		public static readonly RegionEndpoint USWest1 = new RegionEndpoint("us-west-1");
		static readonly RegionEndpoint[] known = { USEast1, USWest1 };

		RegionEndpoint(string systemName) { SystemName = systemName; }
		public string SystemName { get; private set; }

		public static RegionEndpoint GetBySystemName(string systemName)
		{
			return known.FirstOrDefault(r => r.SystemName == systemName) ?? new RegionEndpoint(systemName);
		}
	}

	public static class UnityInitializer
	{
		/// <summary>
		/// Does nothing here; the SDK's version attaches its main-thread dispatcher to this object,
		/// which its callbacks need.
		/// </summary>
		public static void AttachToGameObject(GameObject gameObject) { }
	}
}

namespace Amazon.Runtime
{
	public abstract class AWSCredentials { }

	public class ResponseMetadata
	{
		public string RequestId { get; set; }
		public override string ToString() { return "RequestId: " + RequestId; }
	}

	public class AmazonWebServiceRequest { }

	public class AmazonWebServiceResponse
	{
		public ResponseMetadata ResponseMetadata { get; set; }
	}

	public class AmazonServiceException : Exception
	{
		public AmazonServiceException(string message) : base(message) { }
	}

	public class AmazonServiceResult<TRequest, TResponse> where TRequest : AmazonWebServiceRequest where TResponse : AmazonWebServiceResponse
	{
		public AmazonServiceResult(TRequest request, TResponse response, Exception exception)
		{
			Request = request; Response = response; Exception = exception;
		}
		public TRequest Request { get; private set; }
		public TResponse Response { get; private set; }
		public Exception Exception { get; private set; }
	}

	public delegate void AmazonServiceCallback<TRequest, TResponse>(AmazonServiceResult<TRequest, TResponse> responseObject) where TRequest : AmazonWebServiceRequest where TResponse : AmazonWebServiceResponse;
}

namespace Amazon.CognitoIdentity
{
	public class CognitoAWSCredentials : Amazon.Runtime.AWSCredentials
	{
		/// <summary>
		/// Both arguments are ignored; the SDK's class uses them to get temporary credentials from
		/// the Cognito identity pool.
		/// </summary>
		public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region) { }
	}
}

namespace AWSSDK.Examples
{
	/// <summary>Push registration; no Google services on this device, so no registration id ever arrives.</summary>
	public static class GCM
	{
		public static void Register(string[] senderIds) { }
	}
}
