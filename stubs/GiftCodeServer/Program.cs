// Stand-in for the game's gift-code server: answers GET /gift.php from codes.txt beside it; loopback only.
// Usage: GiftCodeServer [port] [codes file]   (or env GIFT_PORT, GIFT_CODES; defaults 8123, codes.txt)
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;

string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GIFT_PORT") ?? "8123";
string codesPath = args.Length > 1 ? args[1]
    : Environment.GetEnvironmentVariable("GIFT_CODES") ?? Path.Combine(AppContext.BaseDirectory, "codes.txt");
string prefix = "http://127.0.0.1:" + port + "/";

var listener = new HttpListener();
listener.Prefixes.Add(prefix);
listener.Start();

// Ctrl+C and SIGTERM stop the listener, which ends the loop below; the flag is set first, as the
// waiting GetContext may fail before the listener says it stopped.
bool stopping = false;
Action<PosixSignalContext> stop = signal => { signal.Cancel = true; stopping = true; listener.Stop(); };
using var onInt = PosixSignalRegistration.Create(PosixSignal.SIGINT, stop);
using var onTerm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, stop);

Console.WriteLine("listening on " + prefix);

while (listener.IsListening)
{
    HttpListenerContext context;
    try { context = listener.GetContext(); }
    catch (Exception) when (stopping || !listener.IsListening) { break; }
    // A client that went away mid-answer ends only its own request.
    try { Handle(context); }
    catch (Exception e) { Console.Error.WriteLine(e.Message); }
}
return 0;

void Handle(HttpListenerContext context)
{
    var request = context.Request;
    var response = context.Response;
    string result;
    try
    {
        if (!request.Url.AbsolutePath.EndsWith("/gift.php"))
        {
            response.StatusCode = 404;
            result = "404";
        }
        else
        {
            object answer = Answer(request.QueryString["code"], request.QueryString["oldCode"]);
            byte[] body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer));
            response.ContentType = "application/json";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            result = Encoding.UTF8.GetString(body);
        }
    }
    catch (Exception e)
    {
        response.StatusCode = 500;
        result = "500 " + e.Message;
    }
    Console.Error.WriteLine(request.HttpMethod + " " + request.RawUrl + " -> " + result);
    response.Close();
}

object Answer(string code, string oldCode)
{
    List<string> fields = string.IsNullOrEmpty(code) ? null : FindCode(code);
    if (fields == null)
        return new { error_code = 1, msg = "Gift code is not valid" };
    if ((oldCode ?? "").Split('.').Contains(code))
        return new { error_code = 2, msg = "Gift code already used" };

    var gift = new List<object>();
    for (int i = 1; i + 1 < fields.Count; i += 2)
    {
        string kind = fields[i];
        int amount = int.Parse(fields[i + 1]);
        if (kind == "gold")
            gift.Add(new { type = "gold", amount });
        else
            gift.Add(new { type = "skill", id = kind, amount });
    }
    return new { error_code = 0, data = new { info = new { serial = code }, gift } };
}

// Reads the codes file afresh; gives the line's fields (code, kind, amount, ...) or null.
List<string> FindCode(string code)
{
    foreach (string line in File.ReadAllLines(codesPath))
    {
        string text = line.Trim();
        if (text.Length == 0 || text.StartsWith("#"))
            continue;
        var fields = text.Split('\t', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
        if (fields[0] == code)
            return fields;
    }
    return null;
}
