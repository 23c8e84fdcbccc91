// Keeps the page's last scroll position on the body, where the reader's scripts can read it.
function setContentPageScrollListener() {
  window.onscroll = function () {
    document.body.setAttribute('data-scroll-top', String(document.documentElement.scrollTop || document.body.scrollTop || 0));
  };
}
