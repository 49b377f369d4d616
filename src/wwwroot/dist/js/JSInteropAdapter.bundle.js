// JS interop module of Jalnovik.Blazor.WebEmbedded, imported by WebEmbeddedJSRuntime, WebEmbeddedJSHost,
// DomFileInjector and BlazorBrowserUtils. Every export returns a Promise, as JSImport's Task needs.

const TikTokEmbed = 'https://www.tiktok.com/embed.js';
const loads = new Map();

const scriptsOf = (src) => document.querySelectorAll(`script[src="${CSS.escape(src)}"]`);

// Adds a script tag to <head> and resolves once it has loaded, rejects when it fails to load.
// A src already in the page is not added again unless forceReload; with remove, the old tag goes first.
export function loadScript(src, type, defer, async, forceReload, remove) {
  if (scriptsOf(src).length > 0 && !forceReload) {
    return loads.get(src) ?? Promise.resolve();
  }
  if (remove) {
    scriptsOf(src).forEach((old) => old.remove());
  }
  const script = document.createElement('script');
  script.src = src;
  script.type = type;
  script.defer = defer;
  script.async = async;
  const loaded = new Promise((resolve, reject) => {
    script.onload = () => resolve();
    script.onerror = () => reject(new Error(`Failed to load the script ${src}`));
  });
  loads.set(src, loaded);
  document.head.appendChild(script);
  return loaded;
}

export async function unloadScript(src) {
  scriptsOf(src).forEach((script) => script.remove());
  loads.delete(src);
}

export async function isFacebookReady() {
  return !!globalThis.FB?.XFBML;
}

export async function embedFacebook() {
  globalThis.FB.XFBML.parse();
}

export async function isInstagramReady() {
  return !!globalThis.instgrm?.Embeds;
}

export async function embedInstagramPost() {
  globalThis.instgrm.Embeds.process();
}

// TikTok's embed.js scans the page's blockquotes when it runs, so its tag is injected again,
// without waiting for it to load.
export async function embedTikTok() {
  loadScript(TikTokEmbed, 'text/javascript', false, true, true, true).catch(() => {});
}

export async function isTwitterReady() {
  return !!globalThis.twttr?.widgets;
}

// The tweet id is the last segment of the post's path.
export async function embedTwitterPost(elementId, postUrl) {
  const tweetId = new URL(postUrl).pathname.split('/').filter(Boolean).pop();
  await globalThis.twttr.widgets.createTweet(tweetId, document.getElementById(elementId));
}

// The screen name is the first segment of the profile's path.
export async function embedTwitterTimeline(elementId, profileUrl) {
  const screenName = new URL(profileUrl).pathname.split('/').filter(Boolean)[0];
  await globalThis.twttr.widgets.createTimeline({ sourceType: 'profile', screenName }, document.getElementById(elementId));
}

export function waitForTwitterReady() {
  return new Promise((resolve) => globalThis.twttr.ready(() => resolve()));
}
