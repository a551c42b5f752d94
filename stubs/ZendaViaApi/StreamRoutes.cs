// Stream routes of the ZendaVia web API stand-in: a track's preview stream. Tracks keep their stream
// as a path on this server; each answer makes it a full URL on the address the caller reached.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Serialization.Metadata;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Json;
using ZendaVia.Web.Api.Models.Shared;

namespace ZendaViaApi
{
    public static class StreamRoutes
    {
        /// <summary>The stream of a track: silence of the track's length, as WAV.</summary>
        public static void MapStreamRoutes(this WebApplication app)
        {
            app.MapGet("/streams/tracks/{id:int}", (int id, ApiState s) =>
            {
                int length;
                lock (s)
                {
                    var track = s.Tracks.FirstOrDefault(t => t.Id == id);
                    if (track == null)
                    {
                        return ApiState.Error(StatusCodes.Status404NotFound, "No such track.");
                    }

                    length = track.TrackLength;
                }

                return Results.Bytes(Silence(length), "audio/wav");
            });
        }

        /// <summary>Writes a track's stream path as a URL on the host and scheme of the request being answered.</summary>
        public static void ServeStreamUrls(JsonOptions options, IHttpContextAccessor accessor)
        {
            var resolver = options.SerializerOptions.TypeInfoResolver ?? new DefaultJsonTypeInfoResolver();
            options.SerializerOptions.TypeInfoResolver = resolver.WithAddedModifier(info =>
            {
                var streamUrl = info.Type == typeof(Track) ? info.Properties.First(p => p.Name == nameof(Track.StreamUrl)) : null;
                if (streamUrl == null)
                {
                    return;
                }

                var get = streamUrl.Get;
                streamUrl.Get = track => get(track) is string path && path.StartsWith('/') && accessor.HttpContext?.Request is { } request
                    ? $"{request.Scheme}://{request.Host}{path}"
                    : get(track);
            });
        }

        /// <summary>8-bit mono PCM at 1000 samples a second, so one byte a millisecond.</summary>
        private static byte[] Silence(int milliseconds)
        {
            var wav = new byte[44 + milliseconds];
            using var writer = new BinaryWriter(new MemoryStream(wav));
            writer.Write("RIFF"u8);
            writer.Write(36 + milliseconds);
            writer.Write("WAVEfmt "u8);
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)1);
            writer.Write(1000);
            writer.Write(1000);
            writer.Write((short)1);
            writer.Write((short)8);
            writer.Write("data"u8);
            writer.Write(milliseconds);
            Array.Fill(wav, (byte)128, 44, milliseconds);
            return wav;
        }
    }
}
