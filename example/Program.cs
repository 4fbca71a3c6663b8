/*
 * Registers the shared BSON and JSON settings, then applies them to MVC binding and Newtonsoft
 * output.
 */
using Melnoren.Serializations;

var builder = WebApplication.CreateBuilder(args);

builder.Services.UseMelnorenBson();
builder.Services.UseMelnorenJson();
builder.Services.AddControllers(o => o.UseMelnorenJson()).AddNewtonsoftJson(o => o.UseMelnorenJson());

var app = builder.Build();
app.MapControllers();
app.Run();
