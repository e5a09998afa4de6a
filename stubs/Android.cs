// Stand-in for the Android platform behind Unity's Java bridge (UnityEngine.AndroidJavaClass / AndroidJavaObject):
// the activity "com.unity3d.player.UnityPlayer".currentActivity and the billing, video-ad and redeem-code SDK that
// GarbenixPay calls. No such services exist here. Like the platform's UnitySendMessage, the activity answers on a
// later frame by calling GarbenixPay's callbacks on "Game" by name: "pay" -> PayFaild() (unpaid; only tests may set
// Paid), "ShowVideoAd" -> ViewAdSuccess(), "exchange" -> ExchangeFaild("2") (no code server), "budan" -> no answer
// (no unfinished orders), "OnExit" -> Application.Quit(). It sets no purchase, ad-removal or recharge flag itself.
using System.Collections;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // Set by tests only: "pay" is then answered PaySuccess("orderId/callback/goodsId").
        public static bool Paid;

        public void Call(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "pay":
                    if (Paid) Answer("PaySuccess", args[0] + "/callback/" + args[1]);
                    else Answer("PayFaild", null);
                    break;
                case "ShowVideoAd": Answer("ViewAdSuccess", null); break;
                case "exchange": Answer("ExchangeFaild", "2"); break;
                case "OnExit": Application.Quit(); break;
            }
        }

        static void Answer(string method, string arg)
        {
            GameObject game = GameObject.Find("Game");
            game.GetComponent<GarbenixPay>().StartCoroutine(Send(game, method, arg));
        }

        static IEnumerator Send(GameObject game, string method, string arg)
        {
            yield return null;
            game.SendMessage(method, arg);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject(); }
    }
}
