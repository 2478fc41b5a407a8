// Stand-in for Amazon.CognitoIdentity.CognitoAWSCredentials (AWSSDK.CognitoIdentity, not served by the
// registry). Cognito is a sign-in service, so this stand-in fetches no identity: its credentials are
// named after the identity pool and hold no real keys. They let the program's S3 calls run against
// the servers' stand-in (stubs/Backend), which checks no signature.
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

        /// <summary>
        /// Credentials named after the identity pool: its id is both the access key id and the
        /// secret key. The SDK refuses an empty one, so the profile needs a pool id.
        /// </summary>
        public override ImmutableCredentials GetCredentials()
        {
            return new ImmutableCredentials(Identity_Pool_Id, Identity_Pool_Id, null);
        }
    }
}
