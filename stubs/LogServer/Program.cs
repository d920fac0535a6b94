// Log server stand-in: the game server's log report endpoint and nothing else, on localhost:5080.
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

string folder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "LogServer");
Directory.CreateDirectory(folder);
System.Console.WriteLine("Saving log reports in " + folder);

WebApplication app = WebApplication.Create();
app.MapPost("/api/card-key/logReport", async (HttpRequest request) =>
{
    IFormFile file = (await request.ReadFormAsync()).Files["file"];
    if (file == null)
    {
        return Results.BadRequest();
    }
    using (FileStream saved = File.Create(Path.Combine(folder, Path.GetFileName(file.FileName))))
    {
        await file.CopyToAsync(saved);
    }
    return Results.Ok();
});
app.Run("http://localhost:5080");
