/*
 * Copies the site's source tree without any .db file into a temporary folder, starts serve.sh on
 * two free loopback ports, and waits until the sign-in page answers. The constructor also calls
 * Home/AddAdmin once and keeps the answer, so the administrator exists before tests call Admin.
 * NewUser signs in as that administrator and posts a user form, and SignedIn then signs in as the
 * new user. Xunit shares one instance across the site collection and calls Dispose, which kills
 * the server and deletes the folder.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Tests;

/// <summary>
/// The built site (BakalarkaSql/src), copied without its database and served by serve.sh on
/// free loopback ports, so that it starts with a fresh database; shared by all the tests.
/// </summary>
public sealed class Site : IDisposable
{
    public const string AdminEmail = "admin@admin.example";
    public const string AdminPassword = "PASSWORD_PLACEHOLDER";
    public const string Password = "Heslo123";

    /// <summary>
    /// The temporary folder that holds the site copy and the run directory; Dispose deletes it as a
    /// whole.
    /// </summary>
    private readonly string work;
    private readonly Process server;
    /// <summary>
    /// Counter for NewUser. It is raised with Interlocked, so callers running in parallel get
    /// distinct numbers and emails.
    /// </summary>
    private int users;

    public Site() : this(nativeLibraryInBin: false)
    {
    }

    /// <summary>A site of its own with SQLite's native library also at the top of bin/, where a deployment may leave it.</summary>
    public static Site WithNativeLibraryInBin() => new(nativeLibraryInBin: true);

    private Site(bool nativeLibraryInBin)
    {
        var root = AppContext.BaseDirectory;
        // Walks up from the test binaries' folder until Bakalarka.slnx turns up; once the
        // filesystem root is reached, GetDirectoryName returns null and the constructor throws.
        while (!File.Exists(Path.Combine(root, "Bakalarka.slnx")))
            root = Path.GetDirectoryName(root) ?? throw new InvalidOperationException("Bakalarka.slnx not found");
        work = Directory.CreateTempSubdirectory("bakalarka-tests-").FullName;
        var site = Path.Combine(work, "site");
        Copy(Path.Combine(root, "BakalarkaSql", "src"), site);
        // Used only by WithNativeLibraryInBin: copies the library from bin/native into bin itself.
        if (nativeLibraryInBin)
            File.Copy(Path.Combine(site, "bin", "native", "SQLite.Interop.dll"), Path.Combine(site, "bin", "SQLite.Interop.dll"));

        // Port 0 makes the OS pick a free port. Both listeners are started before either stops, so
        // the two ports differ; they are then released for the server.
        var listeners = new[] { new TcpListener(IPAddress.Loopback, 0), new TcpListener(IPAddress.Loopback, 0) };
        foreach (var listener in listeners) listener.Start();
        var ports = listeners.Select(l => ((IPEndPoint)l.LocalEndpoint).Port).ToArray();
        foreach (var listener in listeners) listener.Stop();

        // The settings reach serve.sh only through environment variables; PORT is the HTTP port
        // that Address uses.
        var start = new ProcessStartInfo(Path.Combine(root, "serve.sh")) { RedirectStandardOutput = true };
        start.Environment["SITE"] = site;
        start.Environment["PORT"] = ports[0].ToString();
        start.Environment["FCGI_PORT"] = ports[1].ToString();
        start.Environment["RUN_DIR"] = Path.Combine(work, "run");
        server = Process.Start(start)!;
        Address = new Uri($"http://127.0.0.1:{ports[0]}/");

        var browser = new Browser(this);
        var deadline = DateTime.Now.AddMinutes(2);
        // Polls the sign-in page every half second for up to two minutes. On timeout, the run
        // folder's log is read before Dispose deletes it, and it goes into the exception.
        while (!Responds(browser))
        {
            if (DateTime.Now > deadline)
            {
                var log = File.ReadAllText(Path.Combine(work, "run", "mono.log"));
                Dispose();
                throw new InvalidOperationException("The site did not start: " + log);
            }
            Thread.Sleep(500);
        }
        // A constructor can't await, so this call blocks on Result; this first AddAdmin call is
        // the one the start tests check as having created the administrator.
        FirstAddAdminAnswer = browser.Get("Home/AddAdmin").Result.Text;
    }

    public Uri Address { get; }

    /// <summary>What the first call of Home/AddAdmin answered.</summary>
    public string FirstAddAdminAnswer { get; }

    public async Task<Browser> SignIn(string email, string password)
    {
        var browser = new Browser(this);
        await browser.Post("Account/Login", ("email", email), ("password", password));
        return browser;
    }

    public Task<Browser> Admin() => SignIn(AdminEmail, AdminPassword);

    /// <summary>A new user in the role, made by the administrator through the site.</summary>
    public async Task<(string Email, string Name)> NewUser(string role)
    {
        // Numbers start at 1: role Manager with number 3 gives the email local part manager3 and
        // the name Manager Číslo3.
        var number = Interlocked.Increment(ref users);
        var email = $"{role.ToLowerInvariant()}{number}@firma.example";
        var admin = await Admin();
        // ListValue carries the role, and an empty DivisionId leaves the user without a division.
        await admin.Post("UserData/Create", ("Email", email), ("Password", Password), ("ConfirmPassword", Password),
            ("ListValue", role), ("DivisionId", ""), ("FirstName", role), ("LastName", "Číslo" + number),
            ("PhoneNumber", "123456789"), ("Description", ""));
        // The returned name is the first and last name joined by a space, which is the option text
        // that Data.UserId looks for.
        return (email, $"{role} Číslo{number}");
    }

    public async Task<Browser> SignedIn(string role) => await SignIn((await NewUser(role)).Email, Password);

    public void Dispose()
    {
        // Killing the whole process tree also ends anything serve.sh started. Waiting for exit
        // comes before the folder is deleted.
        server.Kill(entireProcessTree: true);
        server.WaitForExit();
        Directory.Delete(work, recursive: true);
    }

    private static bool Responds(Browser browser)
    {
        try
        {
            // Connection errors surface through Result wrapped in AggregateException and count as
            // not up yet, as does any answer other than 200.
            return browser.Get("Account/Login").Result.Status == HttpStatusCode.OK;
        }
        catch (AggregateException)
        {
            return false;
        }
    }

    private static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        // Skips files ending in .db at every level of the recursion, so the server starts without
        // an existing database.
        foreach (var file in Directory.GetFiles(from).Where(f => !f.EndsWith(".db")))
            File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        foreach (var directory in Directory.GetDirectories(from))
            Copy(directory, Path.Combine(to, Path.GetFileName(directory)));
    }
}

/// <summary>
/// Ties the collection name site, used by the test classes' Collection attribute, to one shared
/// Site fixture; xunit runs the tests in one collection one after another.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site>
{
}
