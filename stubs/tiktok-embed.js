// Stand-in for TikTok's embed.js (www.tiktok.com/embed.js), which cannot be reached here.
// Each time it runs, it goes over blockquote.tiktok-embed, filling each from its own data-*-id
// and marking it rendered.
for (const element of document.querySelectorAll('blockquote.tiktok-embed')) {
  if (element.dataset.rendered) continue;
  const { tagId, uniqueId, musicId, videoId } = element.dataset;
  const shown = document.createElement('div');
  shown.textContent = tagId ? `TikTok hashtag ${tagId}`
    : uniqueId ? `TikTok profile ${uniqueId}`
    : musicId ? `TikTok sound ${musicId}`
    : `TikTok video ${videoId}`;
  element.appendChild(shown);
  element.dataset.rendered = 'tiktok';
}
