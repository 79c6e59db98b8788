/* Stand-in for Discord's discord-rpc library (discord-rpc.dll), which talks to the Discord client.
 * It carries the four calls that src/Launcher/DiscordRpc.cs imports and prints to standard error
 * what would be sent to the Discord client, one line a call. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#ifdef _WIN32
#define DISCORD_EXPORT __declspec(dllexport)
#else
#define DISCORD_EXPORT
#endif

/* Laid out field for field as DiscordRpc.Button and DiscordRpc.RichPresence. */
typedef struct DiscordButton {
    const char* label;
    const char* url;
} DiscordButton;

typedef struct DiscordRichPresence {
    const char* state;
    const char* details;
    int64_t startTimestamp;
    int64_t endTimestamp;
    const char* largeImageKey;
    const char* largeImageText;
    const char* smallImageKey;
    const char* smallImageText;
    const char* partyId;
    int partySize;
    int partyMax;
    const char* matchSecret;
    const char* joinSecret;
    const char* spectateSecret;
    int instance;
    DiscordButton buttons[2];
} DiscordRichPresence;

static char* applicationIdCopy = NULL;

static const char* OrEmpty(const char* text)
{
    return text ? text : "";
}

DISCORD_EXPORT void Discord_Initialize(const char* applicationId, void* handlers, int autoRegister, const char* optionalSteamId)
{
    size_t length = strlen(OrEmpty(applicationId)) + 1;
    (void)handlers;
    (void)autoRegister;
    (void)optionalSteamId;
    free(applicationIdCopy);
    applicationIdCopy = malloc(length);
    if (applicationIdCopy)
        memcpy(applicationIdCopy, OrEmpty(applicationId), length);
}

DISCORD_EXPORT void Discord_UpdatePresence(const DiscordRichPresence* presence)
{
    int i;
    fprintf(stderr, "discord-rpc: application=%s state=%s details=%s start=%lld"
            " largeImageKey=%s largeImageText=%s smallImageKey=%s smallImageText=%s instance=%d",
            OrEmpty(applicationIdCopy), OrEmpty(presence->state), OrEmpty(presence->details),
            (long long)presence->startTimestamp, OrEmpty(presence->largeImageKey),
            OrEmpty(presence->largeImageText), OrEmpty(presence->smallImageKey),
            OrEmpty(presence->smallImageText), presence->instance);
    for (i = 0; i < 2; i++)
    {
        if (presence->buttons[i].label)
            fprintf(stderr, " button=%s", presence->buttons[i].label);
    }
    fprintf(stderr, "\n");
}

DISCORD_EXPORT void Discord_Shutdown(void)
{
    fprintf(stderr, "discord-rpc: application=%s presence cleared\n", OrEmpty(applicationIdCopy));
    free(applicationIdCopy);
    applicationIdCopy = NULL;
}

DISCORD_EXPORT void Discord_RunCallbacks(void)
{
    /* No handlers are registered, so there is nothing to deliver. */
}
