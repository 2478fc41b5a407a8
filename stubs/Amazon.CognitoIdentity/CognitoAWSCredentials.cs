// Stand-in for Amazon.CognitoIdentity.CognitoAWSCredentials (AWSSDK.CognitoIdentity, not served by the
// registry). Cognito is a sign-in service, so this stand-in fetches no identity: asking it for
// credentials throws, and an S3 call made with it fails before any request is sent.
using System;
using Amazon;
using Amazon.Runtime;

namespace Amazon.CognitoIdentity
{
    public class CognitoAWSCredentials : AWSCredentials
    {
        private readonly string Identity_Pool_Id;

        public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
        {
            Identity_Pool_Id = identityPoolId;
        }

        public override ImmutableCredentials GetCredentials()
        {
            throw new InvalidOperationException("No identity service is configured, so the identity pool " + Identity_Pool_Id + " gives no AWS credentials.");
        }
    }
}
