/*
 * Generates a numeric token string that changes every hour by XORing a fixed integer with the
 * current UTC day, month and hour read as one number.
 */
using System;
using SelraNia.Common.Logging;

namespace SelraNia.Common.Helpers
{
    public static class TokenHelper
    {
        public static string GenerateToken()
        {
            try
            {
                int token = 123456;

                // Set generation date in the following sequence: 
                // day, month, hour(to avoid repetition)
                DateTime now = DateTime.Now;
                now = now.ToUniversalTime();
                // Example: 5 March at 14:00 UTC gives "050314", which parses as 50314, so the
                // token is the fixed value XOR 50314.
                string dtStr = now.ToString("ddMMHH");

                Log.GetLog().Debug("GenerateToken - format: " + dtStr);

                int dt;
                Int32.TryParse(dtStr, out dt);

                // Manipulates the token
                token ^= dt;

                return token.ToString();
            }
            catch (Exception ex)
            {
                Log.GetLog().Error("GenerateToken failed!", ex);
                throw ex;
            }
            finally
            {
                Log.GetLog().Debug("GenerateToken Ended");
            }
        }
    }
}
