var normeviaSearch = { markers: [], cursor: -1 };

function normeviaAppIsOn(value) { return value === true || String(value).toLowerCase() === 'true'; }

function normeviaAppSend(action, data) { window.external.Action(action, JSON.stringify(data)); }

function normeviaAppSetReaderControlsVisibility(visible) {
  document.body.setAttribute('data-reader-controls', normeviaAppIsOn(visible) ? 'visible' : 'hidden');
}

function normeviaAppReaderResetSearchMarkers() {
  var marks = document.querySelectorAll('span.normevia-search-marker');
  for (var i = 0; i < marks.length; i++) {
    marks[i].parentNode.replaceChild(document.createTextNode(marks[i].textContent), marks[i]);
  }
  normeviaSearch = { markers: [], cursor: -1 };
}

function normeviaAppReaderMarkText(node, text) {
  if (node.nodeType == 3) {
    var index = node.nodeValue.toLowerCase().indexOf(text);
    if (index < 0) return;
    var match = node.splitText(index);
    var rest = match.splitText(text.length);
    var marker = document.createElement('span');
    marker.className = 'normevia-search-marker';
    marker.textContent = match.nodeValue;
    match.parentNode.replaceChild(marker, match);
    normeviaSearch.markers.push(marker);
    normeviaAppReaderMarkText(rest, text);
    return;
  }
  if (node.nodeName == 'SCRIPT' || node.nodeName == 'STYLE') return;
  var children = [];
  for (var i = 0; i < node.childNodes.length; i++) children.push(node.childNodes[i]);
  for (var j = 0; j < children.length; j++) normeviaAppReaderMarkText(children[j], text);
}

function normeviaAppReaderHighlightSearchText(text, isBackward) {
  normeviaAppReaderResetSearchMarkers();
  if (!text) return;
  normeviaAppReaderMarkText(document.body, String(text).toLowerCase());
  var count = normeviaSearch.markers.length;
  normeviaAppSend('READER_SET_SEARCH_RESULTS_COUNT', { ResultsCount: count });
  normeviaSearch.cursor = normeviaAppIsOn(isBackward) ? count : -1;
  if (count > 0) normeviaAppReaderGoToNextSearchResult(isBackward);
}

function normeviaAppReaderScrollToSearchResult(id) {
  var markers = normeviaSearch.markers;
  for (var i = 0; i < markers.length; i++) markers[i].className = 'normevia-search-marker' + (i == id ? ' current' : '');
  if (markers[id] && markers[id].scrollIntoView) markers[id].scrollIntoView();
  normeviaSearch.cursor = id;
}

function normeviaAppReaderGoToNextSearchResult(isBackward) {
  var count = normeviaSearch.markers.length;
  var next = normeviaSearch.cursor + (normeviaAppIsOn(isBackward) ? -1 : 1);
  if (next < 0 || next >= count) {
    normeviaAppSend('READER_CURSOR_REACHED_BORDER', { ResultsCount: count, Cursor: normeviaSearch.cursor, ScrollTop: 0, IsReachedEnd: next < 0 ? 0 : 1 });
    return;
  }
  normeviaAppReaderScrollToSearchResult(next);
  normeviaAppSend('READER_CURSOR_MOVED', { ResultsCount: count, Cursor: next, ScrollTop: document.documentElement.scrollTop || 0, IsReachedEnd: -1 });
}

function normeviaAppReaderSetBodyZoomValue(value) {
  var style = (document.body.getAttribute('style') || '').replace(/(-ms-)?zoom\s*:[^;]*;?/g, '');
  document.body.setAttribute('style', style + '-ms-zoom: ' + value + '; zoom: ' + value + ';');
}

function normeviaAppReaderGetBodyZoomValue() {
  var match = /-ms-zoom\s*:\s*([0-9.]+)/.exec(document.body.getAttribute('style') || '');
  return match ? match[1] : '1';
}
