/*
 * Holds the token and token secret of a request-token response.
 */
using System;

namespace Twitter {
    public class RequestTokenResponse {
        public String Token { get; set; }
        public String TokenSecret { get; set; }
    }
}
