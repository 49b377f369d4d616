document.documentElement.dataset.frameScript = 'ran';
