// Stand-in for X's widgets.js (platform.twitter.com/widgets.js), which cannot be reached here.
// When it runs, it goes over blockquote.twitter-tweet; it offers twttr.ready and
// twttr.widgets.createTweet(id, element) and createTimeline(source, element). Each fills the
// element from its own tweet id or screen name and marks it rendered.
(() => {
  const render = (element, text) => {
    if (element.dataset.rendered) return element;
    const shown = document.createElement('div');
    shown.textContent = text;
    element.appendChild(shown);
    element.dataset.rendered = 'twitter';
    return element;
  };

  const widgets = {
    async createTweet(tweetId, element) {
      return render(element, `Tweet ${tweetId}`);
    },
    async createTimeline(source, element) {
      return render(element, `Timeline of @${source.screenName}`);
    }
  };

  window.twttr = { widgets, ready: (callback) => callback(window.twttr) };

  for (const element of document.querySelectorAll('blockquote.twitter-tweet')) {
    const permalink = element.querySelector('a')?.getAttribute('href') ?? '';
    render(element, `Tweet ${permalink.split('/').filter(Boolean).pop()}`);
  }
})();
