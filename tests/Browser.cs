using System.Net;
using System.Text.RegularExpressions;

namespace Tests;

/// <summary>An HTTP client that keeps cookies and follows redirects, as a browser does.</summary>
public sealed class Browser
{
    private static int names;
    private readonly HttpClient client;

    public Browser(Site site)
    {
        client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
        {
            BaseAddress = site.Address,
            Timeout = TimeSpan.FromMinutes(2)
        };
    }

    /// <summary>A name that no other test uses.</summary>
    public static string Unique(string prefix) => $"{prefix} {Interlocked.Increment(ref names)}";

    public Task<Page> Get(string path) => Send(new HttpRequestMessage(HttpMethod.Get, path));

    public Task<Page> Post(string path, params (string Name, string Value)[] fields) =>
        Send(new HttpRequestMessage(HttpMethod.Post, path)
        {
            Content = new FormUrlEncodedContent(fields.Select(f => KeyValuePair.Create(f.Name, f.Value)))
        });

    private async Task<Page> Send(HttpRequestMessage request)
    {
        using var response = await client.SendAsync(request);
        return new Page(response.StatusCode, response.RequestMessage!.RequestUri!, WebUtility.HtmlDecode(await response.Content.ReadAsStringAsync()));
    }
}

/// <summary>A page as it came back, its entities decoded, and what a reader sees of it.</summary>
public sealed record Page(HttpStatusCode Status, Uri Url, string Html)
{
    /// <summary>The page's text, without tags and with spaces joined.</summary>
    public string Text => Regex.Replace(Regex.Replace(Html, "<[^>]*>", " "), @"\s+", " ");

    /// <summary>Whether a table row has a cell with exactly this text.</summary>
    public bool HasRow(string cell) => Row(cell) != null;

    /// <summary>The number in the first link of the row with this cell that fits the pattern.</summary>
    public int IdIn(string cell, string linkPattern)
    {
        var row = Row(cell) ?? throw new InvalidOperationException($"No row with '{cell}' in {Url}: {Text}");
        return int.Parse(Regex.Match(row, linkPattern).Groups[1].Value);
    }

    /// <summary>The text of the row with this cell.</summary>
    public string RowText(string cell) => new Page(Status, Url, Row(cell) ?? "").Text;

    private string? Row(string cell) =>
        Html.Split("<tr>").Select(r => r.Split("</tr>")[0]).FirstOrDefault(r => Regex.IsMatch(r, $@"<td>\s*(<a [^>]*>)?{Regex.Escape(cell)}(</a>)?\s*</td>"));
}
