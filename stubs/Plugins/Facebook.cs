// Stand-in for the Facebook SDK (a sign-in service, not rebuilt): written from FacebookMotor's and
// GameOverButtonMotor's calls. There is no network: Login signs in a local player, and the few
// Graph API paths the game uses are answered from memory, synchronously (the callback runs before
// the call returns). Signed out, every call but Login answers an error.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;

public enum HttpMethod { GET, POST }

/// <summary>An answer: Text holds the JSON on success, Error a message on failure.</summary>
public class FBResult {
	public string Text { get; private set; }
	public string Error { get; private set; }

	public FBResult(string text, string error) {
		Text = text;
		Error = error;
	}
}

public delegate void FacebookDelegate(FBResult result);

public static class FB {

	private const string LocalPlayerId = "100000000000001";
	private const string LocalPlayerName = "Local Player";

	private static readonly Dictionary<string, JsonObject> skorlar = new Dictionary<string, JsonObject>();
	private static readonly List<WWWForm> fotograflar = new List<WWWForm>();
	private static readonly List<string> istekler = new List<string>();

	public static bool IsLoggedIn { get; private set; }

	/// <summary>The signed-in player's id; empty when signed out.</summary>
	public static string UserId { get { return IsLoggedIn ? LocalPlayerId : string.Empty; } }

	/// <summary>Photos posted to /me/photos, oldest first.</summary>
	public static IReadOnlyList<WWWForm> Photos { get { return fotograflar; } }

	/// <summary>Messages sent with AppRequest, oldest first.</summary>
	public static IReadOnlyList<string> AppRequests { get { return istekler; } }

	public static void Init() {
	}

	/// <summary>Signs the local player in, whatever the scope, and answers without error.</summary>
	public static void Login(string scope, FacebookDelegate callback) {
		IsLoggedIn = true;
		Debug.Log("Facebook: signed in as " + LocalPlayerName);
		callback(new FBResult(new JsonObject { ["user_id"] = LocalPlayerId }.ToJsonString(), null));
	}

	/// <summary>Answers POST /me/scores (form field "score"), GET /app/scores (best first) and
	/// POST /me/photos (keeps the form).</summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm form = null) {
		JsonObject cevap;
		if(!IsLoggedIn) {
			callback(new FBResult(string.Empty, "Not logged in"));
			return;
		}
		if(query == "/me/scores") {
			string skor = (string)form.fields["score"];
			SkorYaz(LocalPlayerId, LocalPlayerName, int.Parse(skor));
			Debug.Log("Facebook: score " + skor + " posted");
			cevap = new JsonObject { ["success"] = true };
		}
		else if(query == "/app/scores") {
			JsonArray data = new JsonArray();
			foreach(JsonObject satir in skorlar.Values.OrderByDescending(s => (int)s["score"])) {
				data.Add(satir.DeepClone());
			}
			cevap = new JsonObject { ["data"] = data };
		}
		else {
			fotograflar.Add(form);
			Debug.Log("Facebook: photo uploaded");
			cevap = new JsonObject { ["id"] = "photo" + fotograflar.Count };
		}
		callback(new FBResult(cevap.ToJsonString(), null));
	}

	/// <summary>Records the request and answers its id.</summary>
	public static void AppRequest(string message, string[] to, string title, FacebookDelegate callback) {
		if(!IsLoggedIn) {
			callback(new FBResult(string.Empty, "Not logged in"));
			return;
		}
		istekler.Add(message);
		Debug.Log("Facebook: invitation sent: " + message);
		callback(new FBResult(new JsonObject { ["request"] = "request" + istekler.Count }.ToJsonString(), null));
	}

	/// <summary>For tests only: adds, or replaces, another player's score in the table.</summary>
	public static void AddScore(string id, string name, int score) {
		SkorYaz(id, name, score);
	}

	/// <summary>For tests: signs out and forgets every score, photo and request.</summary>
	public static void Reset() {
		IsLoggedIn = false;
		skorlar.Clear();
		fotograflar.Clear();
		istekler.Clear();
	}

	private static void SkorYaz(string id, string name, int score) {
		skorlar[id] = new JsonObject { ["score"] = score, ["user"] = new JsonObject { ["id"] = id, ["name"] = name } };
	}
}
