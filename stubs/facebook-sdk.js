// Stand-in for Facebook's JavaScript SDK (connect.facebook.net/en_US/sdk.js), which cannot be reached here.
// It offers only what the library calls: FB.XFBML.parse() over .fb-page, .fb-post and .fb-video,
// filling each element from its own data-href and sizes and marking it rendered.
window.FB = {
  XFBML: {
    parse() {
      for (const element of document.querySelectorAll('.fb-page, .fb-post, .fb-video')) {
        if (element.dataset.rendered) continue;
        const size = [element.dataset.width, element.dataset.height].filter(Boolean).join('x');
        const shown = document.createElement('div');
        shown.textContent = `Facebook ${element.className.replace('fb-', '')} ${element.dataset.href} ${size}`.trim();
        element.appendChild(shown);
        element.dataset.rendered = 'facebook';
      }
    }
  }
};
