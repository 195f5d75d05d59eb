/*
 * Holds the four string values of an access-token response: token, token secret, user id and
 * screen name.
 */
using System;

namespace Twitter {
    public class AccessTokenResponse {
        public String Token { get; set; }
        public String TokenSecret { get; set; }
        public String UserId { get; set; }
        public String ScreenName { get; set; }
    }
}
