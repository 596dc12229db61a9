// Stand-in for the Facebook SDK (a sign-in service, not rebuilt): written from FacebookMotor's and
// GameOverButtonMotor's calls. There is no network: Login signs in a local player, and the few
// Graph API paths the game uses are answered from memory, synchronously (the callback runs before
// the call returns). Signed out, every call but Login answers an error.
using System;
using System.Collections.Generic;
using System.Globalization;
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

	private class SkorSatiri {
		public string id;
		public string name;
		public int score;
	}

	private static readonly List<SkorSatiri> skorlar = new List<SkorSatiri>();
	private static readonly List<WWWForm> fotograflar = new List<WWWForm>();
	private static readonly List<string> istekler = new List<string>();
	private static int sonId = 0;

	public static bool IsLoggedIn { get; private set; }

	/// <summary>The signed-in player's id; empty when signed out.</summary>
	public static string UserId { get; private set; } = string.Empty;

	/// <summary>Photos posted to /me/photos, oldest first.</summary>
	public static IReadOnlyList<WWWForm> Photos { get { return fotograflar; } }

	/// <summary>Messages sent with AppRequest, oldest first.</summary>
	public static IReadOnlyList<string> AppRequests { get { return istekler; } }

	public static void Init(Action onInitComplete = null) {
		if(onInitComplete != null) {
			onInitComplete();
		}
	}

	/// <summary>Signs the local player in, whatever the scope, and answers without error.</summary>
	public static void Login(string scope, FacebookDelegate callback = null) {
		IsLoggedIn = true;
		UserId = LocalPlayerId;
		Debug.Log("Facebook: signed in as " + LocalPlayerName);
		JsonObject cevap = new JsonObject {
			["user_id"] = LocalPlayerId,
			["granted_scopes"] = scope ?? string.Empty
		};
		Cevapla(callback, cevap);
	}

	/// <summary>
	/// Answers POST /me/scores (form field "score"), GET /app/scores (best first) and
	/// POST /me/photos (keeps the form). A query string after the path is ignored.
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm form = null) {
		if(!IsLoggedIn) {
			Hata(callback, "Not logged in");
			return;
		}
		string yol = (query ?? string.Empty).Split('?')[0].Trim().TrimEnd('/');
		if(!yol.StartsWith("/")) {
			yol = "/" + yol;
		}

		if(method == HttpMethod.POST && yol == "/me/scores") {
			object deger = null;
			int skor;
			if(form == null || !form.fields.TryGetValue("score", out deger) || !(deger is string)
				|| !int.TryParse((string)deger, NumberStyles.Integer, CultureInfo.InvariantCulture, out skor)) {
				Hata(callback, "(#100) The parameter score is required");
				return;
			}
			SkorYaz(LocalPlayerId, LocalPlayerName, skor);
			Debug.Log("Facebook: score " + skor + " posted");
			Cevapla(callback, new JsonObject { ["success"] = true });
		}
		else if(method == HttpMethod.GET && yol == "/app/scores") {
			JsonArray data = new JsonArray();
			foreach(SkorSatiri satir in skorlar.OrderByDescending(s => s.score)) {
				data.Add(new JsonObject {
					["score"] = satir.score,
					["user"] = new JsonObject { ["id"] = satir.id, ["name"] = satir.name }
				});
			}
			Cevapla(callback, new JsonObject { ["data"] = data });
		}
		else if(method == HttpMethod.POST && yol == "/me/photos") {
			if(form == null) {
				Hata(callback, "(#324) Requires upload file");
				return;
			}
			fotograflar.Add(form);
			Debug.Log("Facebook: photo uploaded");
			Cevapla(callback, new JsonObject { ["id"] = YeniId() });
		}
		else {
			Hata(callback, "Unsupported request: " + method + " " + yol);
		}
	}

	/// <summary>Records the request and answers its id and recipients.</summary>
	public static void AppRequest(string message, string[] to = null, string title = null, FacebookDelegate callback = null) {
		if(!IsLoggedIn) {
			Hata(callback, "Not logged in");
			return;
		}
		istekler.Add(message);
		Debug.Log("Facebook: invitation sent: " + message);
		JsonArray alicilar = new JsonArray();
		if(to != null) {
			foreach(string kisi in to) {
				alicilar.Add(kisi);
			}
		}
		Cevapla(callback, new JsonObject { ["request"] = YeniId(), ["to"] = alicilar });
	}

	/// <summary>For tests only: adds, or replaces, another player's score in the table.</summary>
	public static void AddScore(string id, string name, int score) {
		SkorYaz(id, name, score);
	}

	/// <summary>For tests: signs out and forgets every score, photo and request.</summary>
	public static void Reset() {
		IsLoggedIn = false;
		UserId = string.Empty;
		skorlar.Clear();
		fotograflar.Clear();
		istekler.Clear();
		sonId = 0;
	}

	private static void SkorYaz(string id, string name, int score) {
		SkorSatiri satir = skorlar.Find(s => s.id == id);
		if(satir == null) {
			satir = new SkorSatiri { id = id };
			skorlar.Add(satir);
		}
		satir.name = name;
		satir.score = score;
	}

	private static string YeniId() {
		sonId++;
		return (900000000000000L + sonId).ToString(CultureInfo.InvariantCulture);
	}

	private static void Cevapla(FacebookDelegate callback, JsonNode cevap) {
		if(callback != null) {
			callback(new FBResult(cevap.ToJsonString(), null));
		}
	}

	private static void Hata(FacebookDelegate callback, string mesaj) {
		if(callback != null) {
			callback(new FBResult(string.Empty, mesaj));
		}
	}
}
