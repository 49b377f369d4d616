// Stand-in for Instagram's embed.js (www.instagram.com/embed.js), which cannot be reached here.
// It offers only what the library calls: instgrm.Embeds.process() over blockquote.instagram-media,
// filling each from its own permalink and marking it rendered.
window.instgrm = {
  Embeds: {
    process() {
      for (const element of document.querySelectorAll('blockquote.instagram-media')) {
        if (element.dataset.rendered) continue;
        const shown = document.createElement('div');
        shown.textContent = `Instagram ${element.dataset.instgrmPermalink}`;
        element.appendChild(shown);
        element.dataset.rendered = 'instagram';
      }
    }
  }
};
