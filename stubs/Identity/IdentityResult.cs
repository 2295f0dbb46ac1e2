// Stand-in for IdentityResult of ASP.NET Identity 1.x, which no registry serves.
using System.Collections.Generic;

namespace Microsoft.AspNet.Identity
{
    public class IdentityResult
    {
        /// <summary>
        /// Private here, whereas ASP.NET Identity also has a public constructor taking errors.
        /// </summary>
        private IdentityResult(bool succeeded, IEnumerable<string> errors)
        {
            Succeeded = succeeded;
            Errors = errors;
        }

        public static IdentityResult Success { get; } = new IdentityResult(true, new string[0]);

        public static IdentityResult Failed(params string[] errors)
        {
            return new IdentityResult(false, errors);
        }

        public bool Succeeded { get; private set; }
        public IEnumerable<string> Errors { get; private set; }
    }
}
