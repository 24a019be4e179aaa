/*
 * Carries one integer error code at dictionary key 0, next to the secret key at 200.
 */
namespace CardGame.Enums {
	public class ErrorTishiRequest : BaseMsg {
        public int errorCode = 0;

        public ErrorTishiRequest() {
			
		}
		
		public ErrorTishiRequest(int errCode, string sKey) :
			base(sKey) {
            errorCode = errCode;
		}
		
		public ErrorTishiRequest(System.Collections.Generic.IDictionary<byte, object> dict) :
			base(dict) {
			// If key 0 is absent, errorCode keeps its initial 0.
			if (dict.ContainsKey(0))
				errorCode = (int)dict[0];
		}
		
		public void ToDictionary(ref System.Collections.Generic.Dictionary<byte, object> dict) {
            dict[0] = errorCode;
            dict[200] = secretKey;
		}
	}
}
