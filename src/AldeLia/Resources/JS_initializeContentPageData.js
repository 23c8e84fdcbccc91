// Receives the page's data from the reader; a page with an epub id reports that it was viewed.
function initializeContentPageData(json) {
  var data = JSON.parse(json);
  window.normeviaContentPageData = data;
  if (data.isSplitScreenMode) document.body.className += ' normevia-split-screen';
  if (data.epubId) window.external.Action('READER_SUBMIT_CONTENT_PAGE_VIEW', JSON.stringify({ epubId: data.epubId }));
}
