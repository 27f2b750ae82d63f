/*
 * Stand-in for the Hitachi speech engine ("HitVoice"): the two Windows DLLs, V3 and V4, that
 * Cydevex.Voices.Hitachi loads with LoadLibrary/GetProcAddress (HitVoiceDll*.cs) and drives
 * through HitVoiceWrapper.cs. This one source is built twice (Makefile: -DHV_VERSION=3 and 4)
 * into HitVoice/V3/hitvoice.so and HitVoice/V4/hitvoice.so; each file keeps its own state.
 * It exports the 50 HV* functions with the signatures of HitVoiceDelegates.cs and does plain
 * work of its own, written from those callers:
 *
 * - Strings are UTF-16 (the delegates marshal CharSet.Unicode); StringBuilder buffers hold as
 *   many characters as the caller's capacity. Sign codes (HVGet/SetReadSign) are Shift_JIS
 *   (CP932) character codes as ints; 0..9 name the ten sign groups instead.
 * - Every function returns 0 when it succeeds, else one of the HV_ERR_* codes below;
 *   HVWaveOut returns 203 when there is nothing (left) to say.
 * - Text to phonetic symbols (HVMakeSym, HVTextPreset, HVTalk), in the notation that Cydevex.Voices.Hitachi's
 *   Phonetic classes parse: half-width kana morae, ' after the accented mora, / between words,
 *   | between phrases, each sentence ending in . or ?, a phrase may start with a wait digit.
 *   Hiragana and katakana are read as written (one word per run of one script); digits are
 *   read digit by digit (ｲﾁﾆｰｻﾝ), ASCII letters are spelled (ｴｰﾋﾞｰｼｰ); every kanji that is
 *   not in the user dictionary is read with the one fixed reading ｶﾝ. Words of three or more
 *   morae get their accent on the second mora, shorter words are flat. Words of the user
 *   dictionary (longest match first) are read with their registered reading and accent.
 * - Delimiters (HVSet/GetDelimiter 0..7 = 。 、 ？ ！ ， ． newline, blank line): an enabled
 *   delimiter ends the sentence (。？！．newline) or the phrase (、，), which gives a pause;
 *   a disabled one is treated as a sign. A sign is read (its name from a short table, else
 *   ｷｺﾞｳ) when HVSetReadSign switched its code on, and skipped otherwise (々 and 仝 are then
 *   read as kanji). Group flags 0..9 are kept and reported only.
 * - Wave data (HVTextPreset/HVSymPreset, then HVWaveOut): format 9, the only one, is a RIFF
 *   WAVE file of 22050 Hz 16-bit mono PCM; its 44-byte header, which gives the length of the
 *   whole wave, opens the first piece, so the pieces put together make one .wav. Each mora
 *   is a buzz with vowel-dependent harmonics after a short noise for its consonant; ｯ adds
 *   a silence, ﾝ hums (silent with nasal 0), a mora marked > is noise (with unvoice 1).
 *   Kind picks the base pitch; speed (0..9) the mora length; pitch (0..9) the base pitch;
 *   intonation (0..9) how much higher the high morae are; volume (0..9) the amplitude; a
 *   question rises at its end. Pauses: 150 ms between phrases, endPause x 100 ms after each
 *   sentence, wait digit x 100 ms. HVWaveOut makes the wave sentence by sentence, fills the
 *   caller's buffer with as much as fits and sets endFlag to 1 with the last piece.
 *   HVTalk/HVTalkSym make the same wave and drop it (there is no sound device). Filter,
 *   effect, emotion and readAlpha are kept and reported only.
 * - User dictionary: the file userdic.txt (UTF-8, one entry a line: word TAB reading TAB
 *   hinshi TAB accMae TAB accAto TAB futsuOpt1 TAB futsuOpt2) in the folder given to
 *   HVDicOpen. HVDicOpen loads it for editing, HVDicClose(1) writes it back, HVDicClose(0)
 *   drops the edits. Reading uses the copy loaded at HVInitLib (from the data folder given
 *   to HVWorkBufSize) and reloaded by HVUpdateUserDic. Words and readings hold at most 20
 *   characters; a reading is kana with ’ (accent), ／ (word) and ｜ (phrase) marks.
 * - HVWorkBufSize checks the data folder and sizes the work memory for dicSize entries;
 *   HVInitLib keeps the engine state and dictionaries in the memory it is given.
 */
#include <iconv.h>
#include <limits.h>
#include <math.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <uchar.h>

#ifndef HV_VERSION
#define HV_VERSION 3
#endif

#define EXPORT __attribute__((visibility("default")))

#define HV_OK 0
#define HV_ERR_NOTINIT 100      /* HVInitLib has not run */
#define HV_ERR_PARAM 101        /* argument out of range or missing */
#define HV_ERR_PATH 102         /* folder not found */
#define HV_ERR_BUFSIZE 103      /* caller's buffer too small */
#define HV_ERR_SYM 201          /* bad phonetic symbol (HVCheckSym) */
#define HV_NODATA 203           /* nothing to say */
#define HV_ERR_DICNOTOPEN 301   /* dictionary call without HVDicOpen */
#define HV_ERR_DICWORD 302      /* word or reading empty, too long or not kana */
#define HV_ERR_DICNOTFOUND 303  /* no such word / record number */
#define HV_ERR_DICFULL 304      /* dicSize entries reached */
#define HV_ERR_DICFILE 305      /* userdic.txt could not be written */

#define WORD_MAX 20
#define SIGN_MAX 1024
#define RATE 22050
#define FORMAT_PCM22K16 9
#define DIC_FILE "userdic.txt"

typedef struct {
    char16_t word[WORD_MAX + 1];
    char16_t reading[WORD_MAX + 1];
    int hinshi, accMae, accAto, opt1, opt2;
} DicEntry;

typedef struct {
    char16_t ch;
    int type;
} SignFlag;

typedef struct {
    uint8_t vowel;      /* 0..4 = a i u e o, 5 = ﾝ */
    uint8_t cons;       /* 0 none, 1 voiceless noise, 2 soft voiced, 3 voiced noise */
    uint8_t sokuon, unvoiced, accent, high, question, lineEnd;
    int word;
    int pauseBefore, pauseAfter;    /* ms */
    int speed, pitch;
} SMora;

typedef struct {
    char16_t *s;
    size_t len, cap;
} Buf;

typedef struct {
    int kind, speed, pitch, volume, intonation, filter, effect, emotion;
    int endPause, unvoice, nasal, readAlpha, format;
    int delim[8];
    int group[10];
    int nsign;
    SignFlag sign[SIGN_MAX];
    char dataPath[PATH_MAX];
    char dicPath[PATH_MAX];
    int dicOpen;
    int maxWords, nwork, nactive;
    DicEntry *work, *active;
    SMora *mora;
    int nmora, next;
    int16_t *pcm;
    size_t pcmLen, pcmPos, total;
    int header;
    uint32_t seed;
} Engine;

static Engine *E;
static char pendingPath[PATH_MAX];
static int pendingWords;

/* ---- strings ---- */

static size_t u16len(const char16_t *s)
{
    size_t n = 0;
    while (s[n]) n++;
    return n;
}

static int u16cmp(const char16_t *a, const char16_t *b)
{
    while (*a && *a == *b) { a++; b++; }
    return (int)*a - (int)*b;
}

static void buf_add(Buf *b, char16_t c)
{
    if (b->len + 2 > b->cap) {
        b->cap = b->cap ? b->cap * 2 : 256;
        b->s = realloc(b->s, b->cap * sizeof(char16_t));
    }
    b->s[b->len++] = c;
    b->s[b->len] = 0;
}

static void buf_adds(Buf *b, const char16_t *s)
{
    while (*s) buf_add(b, *s++);
}

/* UTF-16 to UTF-8 into out (size n); returns 0 when it does not fit. */
static int to_utf8(const char16_t *s, char *out, size_t n)
{
    size_t o = 0;
    for (; *s; s++) {
        uint32_t c = *s;
        if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (s[1] - 0xDC00);
            s++;
        }
        if (o + 5 > n) return 0;
        if (c < 0x80) out[o++] = (char)c;
        else if (c < 0x800) { out[o++] = 0xC0 | (c >> 6); out[o++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { out[o++] = 0xE0 | (c >> 12); out[o++] = 0x80 | ((c >> 6) & 0x3F); out[o++] = 0x80 | (c & 0x3F); }
        else { out[o++] = 0xF0 | (c >> 18); out[o++] = 0x80 | ((c >> 12) & 0x3F); out[o++] = 0x80 | ((c >> 6) & 0x3F); out[o++] = 0x80 | (c & 0x3F); }
    }
    out[o] = 0;
    return 1;
}

/* UTF-8 to UTF-16 into out (n units); returns 0 when it does not fit. */
static int from_utf8(const char *s, char16_t *out, size_t n)
{
    size_t o = 0;
    const unsigned char *p = (const unsigned char *)s;
    while (*p) {
        uint32_t c = *p++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        c &= more == 3 ? 0x07 : more == 2 ? 0x0F : more == 1 ? 0x1F : 0x7F;
        while (more-- > 0 && (*p & 0xC0) == 0x80) c = (c << 6) | (*p++ & 0x3F);
        if (c >= 0x10000) {
            if (o + 3 > n) return 0;
            c -= 0x10000;
            out[o++] = 0xD800 + (c >> 10);
            out[o++] = 0xDC00 + (c & 0x3FF);
        } else {
            if (o + 2 > n) return 0;
            out[o++] = (char16_t)c;
        }
    }
    out[o] = 0;
    return 1;
}

static int is_dir(const char *path)
{
    struct stat st;
    return stat(path, &st) == 0 && S_ISDIR(st.st_mode);
}

/* ---- kana ---- */

/* Full-width katakana U+30A1..U+30FC as half-width kana (U+30FB ・ has none). */
static const char16_t *const kata_hw[] = {
    u"ｧ", u"ｱ", u"ｨ", u"ｲ", u"ｩ", u"ｳ", u"ｪ", u"ｴ", u"ｫ", u"ｵ",
    u"ｶ", u"ｶﾞ", u"ｷ", u"ｷﾞ", u"ｸ", u"ｸﾞ", u"ｹ", u"ｹﾞ", u"ｺ", u"ｺﾞ",
    u"ｻ", u"ｻﾞ", u"ｼ", u"ｼﾞ", u"ｽ", u"ｽﾞ", u"ｾ", u"ｾﾞ", u"ｿ", u"ｿﾞ",
    u"ﾀ", u"ﾀﾞ", u"ﾁ", u"ﾁﾞ", u"ｯ", u"ﾂ", u"ﾂﾞ", u"ﾃ", u"ﾃﾞ", u"ﾄ", u"ﾄﾞ",
    u"ﾅ", u"ﾆ", u"ﾇ", u"ﾈ", u"ﾉ",
    u"ﾊ", u"ﾊﾞ", u"ﾊﾟ", u"ﾋ", u"ﾋﾞ", u"ﾋﾟ", u"ﾌ", u"ﾌﾞ", u"ﾌﾟ", u"ﾍ", u"ﾍﾞ", u"ﾍﾟ", u"ﾎ", u"ﾎﾞ", u"ﾎﾟ",
    u"ﾏ", u"ﾐ", u"ﾑ", u"ﾒ", u"ﾓ", u"ｬ", u"ﾔ", u"ｭ", u"ﾕ", u"ｮ", u"ﾖ",
    u"ﾗ", u"ﾘ", u"ﾙ", u"ﾚ", u"ﾛ", u"ﾜ", u"ﾜ", u"ｲ", u"ｴ", u"ｦ", u"ﾝ",
    u"ｳﾞ", u"ｶ", u"ｹ", u"ﾜﾞ", u"ｲﾞ", u"ｴﾞ", u"ｦﾞ", NULL, u"ｰ",
};

/* Half-width kana reading of a hiragana/katakana/half-width kana character, or NULL. */
static const char16_t *kana_hw(char16_t c, char16_t *one)
{
    if (c >= 0x3041 && c <= 0x3096) c += 0x60;
    if (c >= 0x30A1 && c <= 0x30FC) return kata_hw[c - 0x30A1];
    if (c >= 0xFF66 && c <= 0xFF9F) { one[0] = c; one[1] = 0; return one; }
    return NULL;
}

static int is_large(char16_t c) { return c == 0xFF66 || (c >= 0xFF70 && c <= 0xFF9D); }
static int is_small(char16_t c) { return c >= 0xFF67 && c <= 0xFF6F; }

/* Vowel of each half-width kana from U+FF66: a i u e o, N = ﾝ, Q = ｯ, L = ｰ. */
static const char vowels[] = "oaiueoauoQLaiueoaiueoaiueoaiueoaiueoaiueoaiueoauoaiueoaN";

static int vowel_of(char16_t c)
{
    const char *v = "aiueoN";
    return (int)(strchr(v, vowels[c - 0xFF66]) - v);
}

static int cons_of(char16_t c)
{
    if (c >= 0xFF71 && c <= 0xFF75) return 0;                       /* ｱ行 */
    if (c == 0xFF66 || c == 0xFF70 || c == 0xFF9D) return 0;          /* ｦ ｰ ﾝ */
    if ((c >= 0xFF85 && c <= 0xFF89) || (c >= 0xFF8F && c <= 0xFF9C)) return 2; /* ﾅﾏﾔﾗﾜ */
    return 1;
}

/* ---- signs ---- */

static const char16_t *const sign_names[][2] = {
    { u"＋", u"ﾌﾟﾗｽ" }, { u"－", u"ﾏｲﾅｽ" }, { u"×", u"ｶｹﾙ" }, { u"÷", u"ﾜﾙ" },
    { u"＝", u"ｲｺｰﾙ" }, { u"％", u"ﾊﾟｰｾﾝﾄ" }, { u"＄", u"ﾄﾞﾙ" }, { u"￥", u"ｴﾝ" },
    { u"＆", u"ｱﾝﾄﾞ" }, { u"＠", u"ｱｯﾄ" }, { u"＃", u"ｼｬｰﾌﾟ" }, { u"※", u"ｺﾒ" },
    { u"○", u"ﾏﾙ" }, { u"●", u"ｸﾛﾏﾙ" }, { u"□", u"ｼｶｸ" }, { u"■", u"ｸﾛｼｶｸ" },
    { u"☆", u"ﾎｼ" }, { u"★", u"ｸﾛﾎﾞｼ" }, { u"〒", u"ﾕｳﾋﾞﾝ" }, { u"℃", u"ﾄﾞ" },
    { u"→", u"ﾐｷﾞ" }, { u"←", u"ﾋﾀﾞﾘ" }, { u"↑", u"ｳｴ" }, { u"↓", u"ｼﾀ" },
    { u"♪", u"ｵﾝﾌﾟ" }, { u"／", u"ｽﾗｯｼｭ" }, { u"？", u"ｷﾞﾓﾝﾌ" }, { u"！", u"ｶﾝﾀﾝﾌ" },
};

static int sign_find(char16_t c)
{
    for (int i = 0; i < E->nsign; i++)
        if (E->sign[i].ch == c) return i;
    return -1;
}

/* Unicode character of a Shift_JIS (CP932) double-byte code, 0 if there is none. */
static char16_t sjis_to_u16(int code)
{
    if (code < 0x8140 || code > 0xFCFC) return 0;
    char in[2] = { (char)(code >> 8), (char)(code & 0xFF) };
    char16_t out[4] = { 0 };
    char *ip = in, *op = (char *)out;
    size_t il = 2, ol = sizeof(out);
    iconv_t cd = iconv_open("UTF-16LE", "CP932");
    if (cd == (iconv_t)-1) return 0;
    size_t r = iconv(cd, &ip, &il, &op, &ol);
    iconv_close(cd);
    return (r == (size_t)-1 || il != 0 || ol != sizeof(out) - 2) ? 0 : out[0];
}

/* ---- dictionary ---- */

static int dic_load(const char *folder, DicEntry *list, int *count)
{
    char path[PATH_MAX + 16], line[1024];
    *count = 0;
    snprintf(path, sizeof(path), "%s/%s", folder, DIC_FILE);
    FILE *f = fopen(path, "r");
    if (!f) return HV_OK;
    while (fgets(line, sizeof(line), f) && *count < E->maxWords) {
        char *fields[7] = { 0 };
        int n = 0;
        line[strcspn(line, "\r\n")] = 0;
        for (char *p = line; n < 7; n++) {
            fields[n] = p;
            p = strchr(p, '\t');
            if (!p) { n++; break; }
            *p++ = 0;
        }
        if (n < 2) continue;
        DicEntry *e = &list[*count];
        memset(e, 0, sizeof(*e));
        if (!from_utf8(fields[0], e->word, WORD_MAX + 1) || !from_utf8(fields[1], e->reading, WORD_MAX + 1) || !e->word[0])
            continue;
        int *nums[5] = { &e->hinshi, &e->accMae, &e->accAto, &e->opt1, &e->opt2 };
        for (int i = 0; i < 5 && i + 2 < n; i++) *nums[i] = atoi(fields[i + 2]);
        (*count)++;
    }
    fclose(f);
    return HV_OK;
}

static int dic_save(void)
{
    char path[PATH_MAX + 16], tmp[PATH_MAX + 24], w[WORD_MAX * 4 + 1], r[WORD_MAX * 4 + 1];
    snprintf(path, sizeof(path), "%s/%s", E->dicPath, DIC_FILE);
    snprintf(tmp, sizeof(tmp), "%s.tmp", path);
    FILE *f = fopen(tmp, "w");
    if (!f) return HV_ERR_DICFILE;
    for (int i = 0; i < E->nwork; i++) {
        DicEntry *e = &E->work[i];
        to_utf8(e->word, w, sizeof(w));
        to_utf8(e->reading, r, sizeof(r));
        fprintf(f, "%s\t%s\t%d\t%d\t%d\t%d\t%d\n", w, r, e->hinshi, e->accMae, e->accAto, e->opt1, e->opt2);
    }
    if (fclose(f) != 0 || rename(tmp, path) != 0) return HV_ERR_DICFILE;
    return HV_OK;
}

/* A reading is kana (any width) with ’/' accent, ／/'/' word and ｜/'|' phrase marks. */
static int reading_ok(const char16_t *r)
{
    char16_t one[2];
    int morae = 0;
    for (; *r; r++) {
        if (*r == 0x2019 || *r == '\'' || *r == 0xFF0F || *r == '/' || *r == 0xFF5C || *r == '|') continue;
        if (!kana_hw(*r, one)) return 0;
        morae++;
    }
    return morae > 0;
}

static int dic_reg(const char16_t *word, const char16_t *reading, int hinshi, int mae, int ato, int o1, int o2)
{
    if (!E) return HV_ERR_NOTINIT;
    if (!E->dicOpen) return HV_ERR_DICNOTOPEN;
    if (!word || !reading || !word[0] || u16len(word) > WORD_MAX || u16len(reading) > WORD_MAX || !reading_ok(reading))
        return HV_ERR_DICWORD;
    int i = 0;
    while (i < E->nwork && u16cmp(E->work[i].word, word) < 0) i++;
    if (i == E->nwork || u16cmp(E->work[i].word, word) != 0) {
        if (E->nwork >= E->maxWords) return HV_ERR_DICFULL;
        memmove(&E->work[i + 1], &E->work[i], (E->nwork - i) * sizeof(DicEntry));
        E->nwork++;
    }
    DicEntry *e = &E->work[i];
    memset(e, 0, sizeof(*e));
    memcpy(e->word, word, u16len(word) * sizeof(char16_t));
    memcpy(e->reading, reading, u16len(reading) * sizeof(char16_t));
    e->hinshi = hinshi; e->accMae = mae; e->accAto = ato; e->opt1 = o1; e->opt2 = o2;
    return HV_OK;
}

static void copy_out(char16_t *dst, const char16_t *src)
{
    if (dst) memcpy(dst, src, (u16len(src) + 1) * sizeof(char16_t));
}

/* ---- text to phonetic symbols ---- */

enum { C_NONE, C_HIRA, C_KATA, C_DIGIT, C_LETTER, C_KANJI, C_SIGN, C_DICT };

typedef struct {
    Buf *out;
    Buf word;
    int cls;
    int lineHas, phraseHas, wait;
} Conv;

/* Accent after the second mora of a word of three or more morae. */
static void accent_rule(Buf *w)
{
    size_t n = 0, i;
    for (i = 0; i < w->len; i++) {
        if (is_large(w->s[i]) && ++n == 3) break;
    }
    if (n < 3) return;
    buf_add(w, 0);
    memmove(&w->s[i + 1], &w->s[i], (w->len - i) * sizeof(char16_t));
    w->s[i] = '\'';
}

static void end_word(Conv *cv)
{
    size_t lead = 0;
    while (lead < cv->word.len && !is_large(cv->word.s[lead])) lead++;   /* a word opens with a mora */
    if (lead) {
        memmove(cv->word.s, cv->word.s + lead, (cv->word.len - lead + 1) * sizeof(char16_t));
        cv->word.len -= lead;
    }
    if (cv->word.len == 0) { cv->cls = C_NONE; return; }
    if (cv->cls != C_DICT) accent_rule(&cv->word);
    if (cv->phraseHas) buf_add(cv->out, '/');
    else if (cv->lineHas) buf_add(cv->out, '|');
    if (!cv->phraseHas && cv->wait) buf_add(cv->out, '0' + cv->wait);
    buf_adds(cv->out, cv->word.s);
    cv->lineHas = cv->phraseHas = 1;
    cv->wait = 0;
    cv->word.len = 0;
    cv->cls = C_NONE;
}

static void end_phrase(Conv *cv)
{
    end_word(cv);
    cv->phraseHas = 0;
}

static void end_line(Conv *cv, char16_t mark)
{
    end_word(cv);
    if (cv->lineHas) buf_add(cv->out, mark);
    cv->lineHas = cv->phraseHas = 0;
}

static void add(Conv *cv, int cls, const char16_t *s)
{
    if (cls != cv->cls) end_word(cv);
    cv->cls = cls;
    buf_adds(&cv->word, s);
}

static void add_reading(Conv *cv, const char16_t *r)
{
    char16_t one[2];
    end_word(cv);
    cv->cls = C_DICT;
    for (; *r; r++) {
        const char16_t *k = kana_hw(*r, one);
        if (*r == 0x2019 || *r == '\'') { if (cv->word.len) buf_add(&cv->word, '\''); }
        else if (*r == 0xFF0F || *r == '/') end_word(cv);
        else if (*r == 0xFF5C || *r == '|') end_phrase(cv);
        else if (k) buf_adds(&cv->word, k);
        cv->cls = C_DICT;
    }
    end_word(cv);
}

static const DicEntry *dic_match(const char16_t *t, size_t *len)
{
    const DicEntry *best = NULL;
    *len = 0;
    for (int i = 0; i < E->nactive; i++) {
        const char16_t *w = E->active[i].word;
        size_t n = 0;
        while (w[n] && t[n] == w[n]) n++;
        if (!w[n] && n > *len) { best = &E->active[i]; *len = n; }
    }
    return best;
}

static const char16_t *const digit_names[] = {
    u"ｾﾞﾛ", u"ｲﾁ", u"ﾆｰ", u"ｻﾝ", u"ﾖﾝ", u"ｺﾞｰ", u"ﾛｸ", u"ﾅﾅ", u"ﾊﾁ", u"ｷｭｳ",
};
static const char16_t *const letter_names[] = {
    u"ｴｰ", u"ﾋﾞｰ", u"ｼｰ", u"ﾃﾞｨｰ", u"ｲｰ", u"ｴﾌ", u"ｼﾞｰ", u"ｴｲﾁ", u"ｱｲ", u"ｼﾞｪｰ", u"ｹｰ", u"ｴﾙ", u"ｴﾑ",
    u"ｴﾇ", u"ｵｰ", u"ﾋﾟｰ", u"ｷｭｰ", u"ｱｰﾙ", u"ｴｽ", u"ﾃｨｰ", u"ﾕｰ", u"ﾌﾞｲ", u"ﾀﾞﾌﾞﾘｭｰ", u"ｴｯｸｽ", u"ﾜｲ", u"ｾﾞｯﾄ",
};

static void make_sym(const char16_t *t, Buf *out)
{
    Conv cv = { out, { 0 }, C_NONE, 0, 0, 0 };
    char16_t one[2];
    buf_add(out, 0);
    out->len = 0;
    for (size_t i = 0; t[i];) {
        char16_t c = t[i];
        size_t dlen;
        const DicEntry *de;
        if (c == '\r') { i++; continue; }
        if (c == '\n') {
            int n = 0;
            while (t[i] == '\n' || t[i] == '\r') n += t[i++] == '\n';
            if (n >= 2 && E->delim[7]) { end_line(&cv, '.'); cv.wait = 5; }
            else if (E->delim[6]) end_line(&cv, '.');
            else end_word(&cv);
            continue;
        }
        if ((de = dic_match(&t[i], &dlen)) != NULL) {
            add_reading(&cv, de->reading);
            i += dlen;
            continue;
        }
        i++;
        if (c >= 0xFF01 && c <= 0xFF5E) c -= 0xFEE0;     /* full-width ASCII */
        else if (c == 0x3000) c = ' ';
        else if (c == 0xFF61) c = 0x3002;
        else if (c == 0xFF64) c = 0x3001;
        if (c == ' ' || c == '\t') { end_word(&cv); continue; }
        int d = c == 0x3002 ? 0 : c == 0x3001 ? 1 : c == '?' ? 2 : c == '!' ? 3 : c == ',' ? 4 : c == '.' ? 5 : -1;
        if (d >= 0 && E->delim[d]) {
            if (d == 1 || d == 4) end_phrase(&cv);
            else end_line(&cv, d == 2 ? '?' : '.');
            continue;
        }
        char16_t sc = (c >= 0x21 && c <= 0x7E && !(c >= '0' && c <= '9') && !((c | 0x20) >= 'a' && (c | 0x20) <= 'z')) ? c + 0xFEE0 : c;
        int si = sign_find(sc);
        int kanji = (c >= 0x4E00 && c <= 0x9FFF) || (c >= 0x3400 && c <= 0x4DBF) || (c >= 0xF900 && c <= 0xFAFF) || c == 0x3005;
        if (si >= 0 && (E->sign[si].type || !kanji)) {
            end_word(&cv);
            if (E->sign[si].type) {
                const char16_t *name = u"ｷｺﾞｳ";
                for (size_t k = 0; k < sizeof(sign_names) / sizeof(sign_names[0]); k++)
                    if (sign_names[k][0][0] == sc) name = sign_names[k][1];
                add(&cv, C_SIGN, name);
                end_word(&cv);
            }
            continue;
        }
        const char16_t *k = kana_hw(c, one);
        if (c == 0x30FC && (cv.cls == C_HIRA || cv.cls == C_KATA)) add(&cv, cv.cls, k);
        else if (k) add(&cv, (c >= 0x3041 && c <= 0x309F) ? C_HIRA : C_KATA, k);
        else if (c >= '0' && c <= '9') add(&cv, C_DIGIT, digit_names[c - '0']);
        else if ((c | 0x20) >= 'a' && (c | 0x20) <= 'z') add(&cv, C_LETTER, letter_names[(c | 0x20) - 'a']);
        else if (kanji) add(&cv, C_KANJI, u"ｶﾝ");
        else end_word(&cv);
    }
    end_line(&cv, '.');
    free(cv.word.s);
}

/* ---- phonetic symbols to wave ---- */

static void clear_wave(void)
{
    free(E->mora);
    free(E->pcm);
    E->mora = NULL;
    E->pcm = NULL;
    E->nmora = E->next = E->header = 0;
    E->pcmLen = E->pcmPos = E->total = 0;
}

static int mora_len(const SMora *m)
{
    return (230 - m->speed * 17) * RATE / 1000;
}

/* Samples that render_mora makes for m: pauses, the mora and the gap of ｯ. */
static size_t mora_samples(const SMora *m)
{
    return (size_t)(m->pauseBefore * RATE / 1000 + m->pauseAfter * RATE / 1000 + mora_len(m) * (m->sokuon ? 2 : 1));
}

/* Parses symbols into E->mora; characters outside the notation are passed over. */
static void sym_preset(const char16_t *s)
{
    int cap = 64, word = 0, newWord = 1, phraseStart = 1, prefix = 0, pause = 0;
    int speed = E->speed, pitch = E->pitch;
    clear_wave();
    E->mora = malloc(cap * sizeof(SMora));
    for (size_t i = 0; s[i]; i++) {
        char16_t c = s[i];
        if (phraseStart && c >= '0' && c <= '9' && !prefix) { pause += (c - '0') * 100; prefix = 1; continue; }
        if (phraseStart && (c == 'S' || c == 'P') && s[i + 1] >= '0' && s[i + 1] <= '9') {
            if (c == 'S') speed = s[i + 1] - '0'; else pitch = s[i + 1] - '0';
            prefix = 1;
            i++;
            continue;
        }
        SMora *last = E->nmora ? &E->mora[E->nmora - 1] : NULL;
        if (is_large(c)) {
            int prev = last && !newWord ? last->vowel : 0;
            if (E->nmora == cap) E->mora = realloc(E->mora, (cap *= 2) * sizeof(SMora));
            SMora *m = &E->mora[E->nmora++];
            memset(m, 0, sizeof(*m));
            m->vowel = c == 0xFF70 ? prev : vowel_of(c);
            m->cons = cons_of(c);
            m->word = word;
            m->pauseBefore = pause;
            m->speed = speed;
            m->pitch = pitch;
            pause = 0;
            newWord = phraseStart = 0;
            for (; s[i + 1]; i++) {
                char16_t a = s[i + 1];
                if (a == 0xFF9F) m->cons = 1;                  /* ﾟ: p */
                else if (a == 0xFF9E) m->cons = m->cons == 2 ? 2 : 3;   /* ﾞ: voiced */
                else if (a == 0xFF6F) m->sokuon = 1;
                else if (is_small(a)) m->vowel = vowel_of(a);
                else if (a == '>') m->unvoiced = 1;
                else if (a == '\'') m->accent = 1;
                else break;
            }
        } else if (c == '/' || c == '|' || c == '.' || c == '?') {
            if (!newWord) word++;
            newWord = 1;
            if (c != '/') {
                if (last && c == '|') last->pauseAfter += 150;
                if (last && c != '|' && !last->lineEnd) {
                    last->lineEnd = 1;
                    last->question = c == '?';
                    last->pauseAfter += E->endPause * 100;
                }
                phraseStart = 1;
                prefix = 0;
                speed = E->speed;
                pitch = E->pitch;
            }
        }
    }
    if (E->nmora) E->mora[E->nmora - 1].lineEnd = 1;
    /* High/low per word, as Cydevex.Voices.Hitachi's Word.cs draws it. */
    for (int a = 0, b; a < E->nmora; a = b) {
        int acc = -1;
        for (b = a; b < E->nmora && E->mora[b].word == E->mora[a].word; b++)
            if (acc < 0 && E->mora[b].accent) acc = b - a;
        for (int k = a; k < b; k++) {
            int i = k - a;
            E->mora[k].high = acc < 0 ? i > 0 : acc == 0 ? i == 0 : (i >= 1 && i <= acc);
        }
    }
    for (int k = 0; k < E->nmora; k++) E->total += mora_samples(&E->mora[k]);
    E->header = E->nmora > 0;
}

static double base_freq(void)
{
    if (HV_VERSION == 4) return E->kind == 0 ? 220.0 : 125.0;
    return 100.0 + (E->kind * 37) % 130;
}

static double noise(void)
{
    E->seed = E->seed * 1103515245u + 12345u;
    return ((E->seed >> 16) & 0x7FFF) / 16384.0 - 1.0;
}

static void pcm_put(size_t *cap, double v)
{
    if (E->pcmLen == *cap) {
        *cap = *cap ? *cap * 2 : RATE;
        E->pcm = realloc(E->pcm, *cap * sizeof(int16_t));
    }
    if (v > 32767) v = 32767;
    if (v < -32768) v = -32768;
    E->pcm[E->pcmLen++] = (int16_t)v;
}

static void render_mora(const SMora *m, size_t *cap)
{
    static const double harm[6][4] = {
        { 1, .8, .6, .3 }, { 1, .2, .1, .5 }, { 1, .3, .1, .05 }, { 1, .6, .4, .4 }, { 1, .9, .2, .1 }, { 1, .1, 0, 0 },
    };
    int n = mora_len(m);
    int nc = m->cons == 2 ? n / 5 : m->cons ? n * 3 / 10 : 0;
    double f = base_freq() * (1 + (m->pitch - 5) * 0.07);
    double amp = 2500 + E->volume * 3000, phase = 0;
    int att = RATE * 8 / 1000, rel = RATE * 15 / 1000;
    if (m->high) f *= 1 + E->intonation * 0.03;
    for (int k = 0; k < m->pauseBefore * RATE / 1000; k++) pcm_put(cap, 0);
    for (int k = 0; k < n; k++) {
        double env = k < att ? (double)k / att : k > n - rel ? (double)(n - k) / rel : 1;
        double ff = m->question ? f * (1 + 0.25 * k / n) : f, v = 0, sum = 0;
        phase += 2 * M_PI * ff / RATE;
        for (int h = 0; h < 4; h++) { v += harm[m->vowel][h] * sin(phase * (h + 1)); sum += harm[m->vowel][h]; }
        v /= sum;
        if (m->vowel == 5) v *= E->nasal ? 0.5 : 0;
        if (m->unvoiced && E->unvoice) v = noise() * 0.3;
        else if (k < nc) v = m->cons == 1 ? noise() * 0.35 : m->cons == 3 ? noise() * 0.2 + v * 0.4 : v * 0.5;
        pcm_put(cap, v * amp * env);
    }
    if (m->sokuon) for (int k = 0; k < n; k++) pcm_put(cap, 0);
    for (int k = 0; k < m->pauseAfter * RATE / 1000; k++) pcm_put(cap, 0);
}

static void put32(unsigned char *p, uint32_t v) { p[0] = v; p[1] = v >> 8; p[2] = v >> 16; p[3] = v >> 24; }

/* RIFF WAVE header of a mono 16-bit wave of E->total samples. */
static void wav_header(unsigned char *h)
{
    uint32_t data = (uint32_t)(E->total * 2);
    memcpy(h, "RIFF\0\0\0\0WAVEfmt \x10\0\0\0\1\0\1\0\0\0\0\0\0\0\0\0\2\0\x10\0data\0\0\0\0", 44);
    put32(h + 4, 36 + data);
    put32(h + 24, RATE);
    put32(h + 28, RATE * 2);
    put32(h + 40, data);
}

/* Renders the next sentence into E->pcm; returns 0 when nothing is left. */
static int render_line(void)
{
    size_t cap = 0;
    free(E->pcm);
    E->pcm = NULL;
    E->pcmLen = E->pcmPos = 0;
    while (E->next < E->nmora) {
        const SMora *m = &E->mora[E->next++];
        render_mora(m, &cap);
        if (m->lineEnd) break;
    }
    return E->pcmLen > 0;
}

static int text_preset(const char16_t *text)
{
    Buf sym = { 0 };
    make_sym(text, &sym);
    sym_preset(sym.s);
    free(sym.s);
    return HV_OK;
}

/* Makes the whole wave of the preset and drops it (there is no sound device). */
static int talk(void)
{
    int said = 0;
    while (render_line()) said = 1;
    clear_wave();
    return said ? HV_OK : HV_NODATA;
}

/* ---- exports ---- */

EXPORT int HVWorkBufSize(const char16_t *dataPath, int mode, int dicSize, int *workSize)
{
    (void)mode;
    if (!dataPath || !workSize || dicSize <= 0) return HV_ERR_PARAM;
    if (!to_utf8(dataPath, pendingPath, sizeof(pendingPath)) || !is_dir(pendingPath)) return HV_ERR_PATH;
    pendingWords = dicSize;
    *workSize = (int)(sizeof(Engine) + 2 * (size_t)dicSize * sizeof(DicEntry));
    return HV_OK;
}

EXPORT int HVInitLib(void *work)
{
    if (!work || !pendingWords) return HV_ERR_PARAM;
    E = work;
    memset(E, 0, sizeof(*E));
    E->kind = 0; E->speed = 4; E->pitch = 5; E->volume = 5; E->intonation = 5;
    E->endPause = 4; E->unvoice = 1; E->nasal = 1; E->format = FORMAT_PCM22K16;
    for (int i = 0; i < 8; i++) E->delim[i] = 1;
    strcpy(E->dataPath, pendingPath);
    strcpy(E->dicPath, pendingPath);
    E->maxWords = pendingWords;
    E->work = (DicEntry *)(E + 1);
    E->active = E->work + E->maxWords;
    E->seed = 12345;
    return dic_load(E->dataPath, E->active, &E->nactive);
}

EXPORT int HVTermLib(void)
{
    if (!E) return HV_ERR_NOTINIT;
    clear_wave();
    E = NULL;
    return HV_OK;
}

EXPORT int HVMakeSym(int mode, const char16_t *text, char16_t *sym, int symSize)
{
    (void)mode;
    if (!E) return HV_ERR_NOTINIT;
    if (!text || !sym || symSize <= 0) return HV_ERR_PARAM;
    Buf out = { 0 };
    make_sym(text, &out);
    int ret = (int)out.len + 1 > symSize ? HV_ERR_BUFSIZE : HV_OK;
    sym[0] = 0;
    if (ret == HV_OK) memcpy(sym, out.s, (out.len + 1) * sizeof(char16_t));
    free(out.s);
    return ret;
}

EXPORT int HVCheckSym(int mode, const char16_t *sym)
{
    (void)mode;
    if (!E) return HV_ERR_NOTINIT;
    if (!sym) return HV_ERR_PARAM;
    int morae = 0, phraseStart = 1, prefix = 0;
    for (size_t i = 0; sym[i]; i++) {
        char16_t c = sym[i];
        if (phraseStart && c >= '0' && c <= '9' && !prefix) { prefix = 1; continue; }
        if (phraseStart && (c == 'S' || c == 'P') && sym[i + 1] >= '0' && sym[i + 1] <= '9') { prefix = 1; i++; continue; }
        if (is_large(c)) {
            morae++;
            phraseStart = 0;
            if (sym[i + 1] == 0xFF9E || sym[i + 1] == 0xFF9F) i++;
            while (is_small(sym[i + 1])) i++;
            if (sym[i + 1] == '>') i++;
            if (sym[i + 1] == '\'') i++;
        } else if (c == '|' || c == '.' || c == '?') { phraseStart = 1; prefix = 0; }
        else if (c != '/' && c != ' ') return HV_ERR_SYM;
    }
    return morae ? HV_OK : HV_NODATA;
}

EXPORT int HVTextPreset(int mode, const char16_t *text)
{
    (void)mode;
    if (!E) return HV_ERR_NOTINIT;
    if (!text) return HV_ERR_PARAM;
    return text_preset(text);
}

EXPORT int HVSymPreset(int mode, const char16_t *sym)
{
    (void)mode;
    if (!E) return HV_ERR_NOTINIT;
    if (!sym) return HV_ERR_PARAM;
    sym_preset(sym);
    return HV_OK;
}

EXPORT int HVTalk(int mode, const char16_t *text)
{
    int ret = HVTextPreset(mode, text);
    return ret ? ret : talk();
}

EXPORT int HVTalkSym(int mode, const char16_t *sym)
{
    int ret = HVSymPreset(mode, sym);
    return ret ? ret : talk();
}

EXPORT int HVWaveOut(int mode, void *wave, int waveBufSize, int *waveSize, int *endFlag)
{
    (void)mode;
    if (waveSize) *waveSize = 0;
    if (endFlag) *endFlag = 1;
    if (!E) return HV_ERR_NOTINIT;
    if (!wave || !waveSize || !endFlag || waveBufSize < 2) return HV_ERR_PARAM;
    if (E->pcmPos >= E->pcmLen && !render_line()) return HV_NODATA;
    size_t head = 0;
    if (E->header) {
        if (waveBufSize < 46) return HV_ERR_BUFSIZE;
        wav_header(wave);
        E->header = 0;
        head = 44;
    }
    size_t room = (size_t)((waveBufSize - head) & ~1), n = 0;
    while (n < room && (E->pcmPos < E->pcmLen || render_line())) {
        size_t k = (E->pcmLen - E->pcmPos) * 2;
        if (k > room - n) k = room - n;
        memcpy((char *)wave + head + n, (char *)E->pcm + E->pcmPos * 2, k);
        E->pcmPos += k / 2;
        n += k;
    }
    *waveSize = (int)(head + n);
    *endFlag = E->pcmPos >= E->pcmLen && E->next >= E->nmora;
    return HV_OK;
}

EXPORT int HVDicOpen(const char16_t *dicPath)
{
    char path[PATH_MAX];
    if (!E) return HV_ERR_NOTINIT;
    if (!dicPath) return HV_ERR_PARAM;
    if (!to_utf8(dicPath, path, sizeof(path)) || !is_dir(path)) return HV_ERR_PATH;
    strcpy(E->dicPath, path);
    E->dicOpen = 1;
    return dic_load(E->dicPath, E->work, &E->nwork);
}

EXPORT int HVDicClose(int update)
{
    if (!E) return HV_ERR_NOTINIT;
    if (!E->dicOpen) return HV_ERR_DICNOTOPEN;
    E->dicOpen = 0;
    return update ? dic_save() : HV_OK;
}

EXPORT int HVDicGetCount(int *count)
{
    if (!E) return HV_ERR_NOTINIT;
    if (!count) return HV_ERR_PARAM;
    if (!E->dicOpen) return HV_ERR_DICNOTOPEN;
    *count = E->nwork;
    return HV_OK;
}

EXPORT int HVDicDelWord(const char16_t *word)
{
    if (!E) return HV_ERR_NOTINIT;
    if (!word) return HV_ERR_PARAM;
    if (!E->dicOpen) return HV_ERR_DICNOTOPEN;
    for (int i = 0; i < E->nwork; i++) {
        if (u16cmp(E->work[i].word, word) == 0) {
            memmove(&E->work[i], &E->work[i + 1], (E->nwork - i - 1) * sizeof(DicEntry));
            E->nwork--;
            return HV_OK;
        }
    }
    return HV_ERR_DICNOTFOUND;
}

EXPORT int HVDicRegWord(const char16_t *word, const char16_t *reading, int accMae, int accAto)
{
    return dic_reg(word, reading, 0, accMae, accAto, 0, 0);
}

EXPORT int HVDicRegWordEx(const char16_t *word, const char16_t *reading, int hinshi, const int *option)
{
    if (!option) return HV_ERR_PARAM;
    return dic_reg(word, reading, hinshi, 0, 0, option[0], option[1]);
}

static int dic_get(int recNo, char16_t *word, char16_t *reading, DicEntry **e)
{
    if (!E) return HV_ERR_NOTINIT;
    if (!E->dicOpen) return HV_ERR_DICNOTOPEN;
    if (recNo < 0 || recNo >= E->nwork) return HV_ERR_DICNOTFOUND;
    *e = &E->work[recNo];
    copy_out(word, (*e)->word);
    copy_out(reading, (*e)->reading);
    return HV_OK;
}

EXPORT int HVDicListWord(int recNo, char16_t *word, char16_t *reading, int *accMae, int *accAto)
{
    DicEntry *e;
    int ret = dic_get(recNo, word, reading, &e);
    if (ret) return ret;
    if (accMae) *accMae = e->accMae;
    if (accAto) *accAto = e->accAto;
    return HV_OK;
}

EXPORT int HVDicListWordEx(int recNo, char16_t *word, char16_t *reading, int *hinshi, int *option)
{
    DicEntry *e;
    int ret = dic_get(recNo, word, reading, &e);
    if (ret) return ret;
    if (hinshi) *hinshi = e->hinshi;
    if (option) { option[0] = e->opt1; option[1] = e->opt2; }
    return HV_OK;
}

EXPORT int HVUpdateUserDic(void)
{
    if (!E) return HV_ERR_NOTINIT;
    return dic_load(E->dicPath, E->active, &E->nactive);
}

/* Plain settings: get returns the value, set checks the range [lo, hi]. */
#define SETTING(Name, field, lo, hi) \
    EXPORT int HVGet##Name(int *v) { if (!E) return HV_ERR_NOTINIT; if (!v) return HV_ERR_PARAM; *v = E->field; return HV_OK; } \
    EXPORT int HVSet##Name(int v) { if (!E) return HV_ERR_NOTINIT; if (v < (lo) || v > (hi)) return HV_ERR_PARAM; E->field = v; return HV_OK; }

SETTING(Kind, kind, 0, HV_VERSION == 4 ? 1 : 49)
SETTING(Speed, speed, 0, 9)
SETTING(Pitch, pitch, 0, 9)
SETTING(Volume, volume, 0, 9)
SETTING(Intonation, intonation, 0, 9)
SETTING(Filter, filter, 0, 9)
SETTING(Effect, effect, 0, 9)
SETTING(Emotion, emotion, 0, 9)
SETTING(EndPause, endPause, 0, 9)
SETTING(Unvoice, unvoice, 0, 1)
SETTING(Nasal, nasal, 0, 1)
SETTING(ReadAlpha, readAlpha, 0, 1)
SETTING(Format, format, FORMAT_PCM22K16, FORMAT_PCM22K16)

EXPORT int HVGetReadSign(int code, int *type)
{
    if (!E) return HV_ERR_NOTINIT;
    if (!type) return HV_ERR_PARAM;
    if (code >= 0 && code <= 9) { *type = E->group[code]; return HV_OK; }
    char16_t c = sjis_to_u16(code);
    if (!c) return HV_ERR_PARAM;
    int i = sign_find(c);
    *type = i < 0 ? 0 : E->sign[i].type;
    return HV_OK;
}

EXPORT int HVSetReadSign(int code, int type)
{
    if (!E) return HV_ERR_NOTINIT;
    if (type < 0 || type > 1) return HV_ERR_PARAM;
    if (code >= 0 && code <= 9) { E->group[code] = type; return HV_OK; }
    char16_t c = sjis_to_u16(code);
    if (!c) return HV_ERR_PARAM;
    int i = sign_find(c);
    if (i < 0) {
        if (E->nsign >= SIGN_MAX) return HV_ERR_PARAM;
        i = E->nsign++;
        E->sign[i].ch = c;
    }
    E->sign[i].type = type;
    return HV_OK;
}

EXPORT int HVGetDelimiter(int index, int *value)
{
    if (!E) return HV_ERR_NOTINIT;
    if (index < 0 || index > 7 || !value) return HV_ERR_PARAM;
    *value = E->delim[index];
    return HV_OK;
}

EXPORT int HVSetDelimiter(int index, int value)
{
    if (!E) return HV_ERR_NOTINIT;
    if (index < 0 || index > 7) return HV_ERR_PARAM;
    E->delim[index] = value != 0;
    return HV_OK;
}

EXPORT int HVVersion(int *version)
{
    if (!version) return HV_ERR_PARAM;
    *version = HV_VERSION;
    return HV_OK;
}
